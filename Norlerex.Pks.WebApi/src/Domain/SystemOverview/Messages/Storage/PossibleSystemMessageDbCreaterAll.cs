/*
 * Holds the static catalogue of known system messages and builds translated versions of them for a
 * requested language. A scoped translation service is resolved, switched to that language for the
 * three lookups, then switched back. The per-message builder relies on that order: whatever
 * language the service holds when Get runs is the language of the result.
 */
using System;
using System.Collections.Generic;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Pks.Services.Hardware.SystemOverview.SystemMessages.Rest.Model;
using Microsoft.Extensions.DependencyInjection;

namespace Norlerex.Pks.WebApi.Domain.SystemOverview.Messages.Storage
{
    public class PossibleSystemMessageDbCreaterAll
    {
        /// <summary>
        /// Version number stamped on every message built here and, through a copy, in
        /// PossibleSystemMessageDbCreater.
        /// </summary>
        public static int MessageVersion = 4;

        /// <summary>
        /// Codes 1, 2 and 3 identify the message kinds. Title and solution strings are translation
        /// keys, not display text.
        /// </summary>
        public static PossibleMessage ErrorDbMigration = new PossibleMessage(1, "ErrorDbMigration", "ErrorDbMigrationSolution");
        public static PossibleMessage AstLink = new PossibleMessage(2, "ASTLink", "ErrorAstLinkSolution");
        public static PossibleMessage Debug = new PossibleMessage(3, "Debug", "SeeControllerError");

        private readonly IServiceProvider ServiceProvider;

        public PossibleSystemMessageDbCreaterAll(IServiceProvider serviceProvider)
        {
            ServiceProvider = serviceProvider;
        }

        public virtual List<PossibleSystemMessage> GetAllSupportedMessages(string language)
        {
            var list = new List<PossibleSystemMessage>();

            // A fresh scope is created for each call, and the translation service resolved from it
            // is disposed with the scope.
            using (var scope = ServiceProvider.CreateScope())
            {
                var translationService = (ITranslationService)scope.ServiceProvider.GetService(typeof(ITranslationService));
                // The current language is kept so that the switch below can be undone after the
                // three lookups.
                var originalLanguage = translationService.CurrentLanguage;
                translationService.ChangeLanguage(language);
                list.Add(Get(translationService, ErrorDbMigration));
                list.Add(Get(translationService, AstLink));
                list.Add(Get(translationService, Debug));
                translationService.ChangeLanguage(originalLanguage);
            }

            return list;
        }

        /// <summary>
        /// Translates the title and solution keys in the service's current language and copies the
        /// code. OccuredOn is the time the list is built, not the time of any real occurrence.
        /// </summary>
        public PossibleSystemMessage Get(ITranslationService translationService, PossibleMessage message)
        {
            return new PossibleSystemMessage
            {
                PossibleSolution = translationService.Translate(message.Solution),
                ErrorCode = message.Code,
                Category = ErrorCategory.Error,
                MessageVersion = MessageVersion,
                MessageTitle = translationService.Translate(message.Title),
                OccuredOn = DateTime.Now
            };
        }
    }
}
