/*
 * Builds ready-to-store system message entries from exceptions, one factory for each message kind.
 * Each entry takes its code and title from the static catalogue in
 * PossibleSystemMessageDbCreaterAll, its category is Error, and it is stamped with local time and
 * the message version. The solution text holds the raw exception text and is not translated.
 */
using System;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Pks.Services.Hardware.SystemOverview.SystemMessages.Rest.Model;

namespace Norlerex.Pks.WebApi.Domain.SystemOverview.Messages.Storage
{
    public static class PossibleSystemMessageDbCreater
    {
        /// <summary>
        /// The value is copied once, when this type is initialised. If
        /// PossibleSystemMessageDbCreaterAll.MessageVersion is assigned again later, entries built
        /// here keep the old value.
        /// </summary>
        private static int MessageVersion = PossibleSystemMessageDbCreaterAll.MessageVersion;

        /// <summary>
        /// The solution is the untranslated key "ErrorDbMigrationSolution", a newline, then
        /// exception.ToString(), which holds the type, the message and the stack trace.
        /// </summary>
        public static PossibleSystemMessageDb ForDbUpgradeFailure(Exception exception)
        {
            return new PossibleSystemMessageDb
            {
                OccuredOn = DateTime.Now,
                ErrorCode = PossibleSystemMessageDbCreaterAll.ErrorDbMigration.Code,
                MessageTitle = PossibleSystemMessageDbCreaterAll.ErrorDbMigration.Title,
                PossibleSolution = "ErrorDbMigrationSolution" + Environment.NewLine + exception,
                Category = ErrorCategory.Error,
                MessageVersion = MessageVersion
            };
        }
        /// <summary>
        /// Same layout as the migration factory, using the AstLink catalogue entry, code 2.
        /// </summary>
        public static PossibleSystemMessageDb ForAstLink(Exception e)
        {
            return new PossibleSystemMessageDb
            {
                OccuredOn = DateTime.Now,
                ErrorCode = PossibleSystemMessageDbCreaterAll.AstLink.Code,
                MessageTitle = PossibleSystemMessageDbCreaterAll.AstLink.Title,
                PossibleSolution = "ErrorAstLinkSolution" + Environment.NewLine + e,
                Category = ErrorCategory.Error,
                MessageVersion = MessageVersion
            };
        }

        /// <summary>
        /// Here the solution is only the exception text, with no key in front. The code is 3, from
        /// the Debug catalogue entry.
        /// </summary>
        public static PossibleSystemMessageDb ForDebug(Exception e)
        {
            return new PossibleSystemMessageDb
            {
                OccuredOn = DateTime.Now,
                ErrorCode = PossibleSystemMessageDbCreaterAll.Debug.Code,
                MessageTitle = PossibleSystemMessageDbCreaterAll.Debug.Title,
                PossibleSolution = e.ToString(),
                Category = ErrorCategory.Error,
                MessageVersion = MessageVersion
            };
        }
    }
}
