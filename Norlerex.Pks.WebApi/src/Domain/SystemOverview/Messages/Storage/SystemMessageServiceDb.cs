/*
 * Keeps a capped log of system messages in the PossibleSystemMessages table and translates
 * messages as they are read back. Reads pass each title, and the first line of each possible
 * solution, through ITranslationService; the translation changes only the returned objects, and
 * the stored rows keep their original text. Insert first checks the row count against the cap and
 * removes the lowest SystemMessageId when the cap is reached. It then adds the new row and
 * publishes a SystemMessagesChangedEvent carrying the caller's message.
 */
using System;
using System.Collections.Generic;
using Norlerex.Core.Base.Crosscutting.Events;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Pks.Services.Hardware.SystemOverview.SystemMessages.Rest.Model;
using Norlerex.Pks.WebApi.Domain.SystemOverview.Messages.Storage.Events;
using Norlerex.Pks.WebApi.Infrastructure.Database.Access;

namespace Norlerex.Pks.WebApi.Domain.SystemOverview.Messages.Storage
{
    public sealed class SystemMessageServiceDb : ISystemMessageServiceDb
    {
        /// <summary>
        /// Checked before each insert; at most one row is removed per insert.
        /// </summary>
        private const int MaximumMessagesInDatabase = 100;
        private readonly IDataAccess DataAccess;

        private readonly IEventPublisher EventPublisher;

        private readonly ITranslationService TranslationService;

        public SystemMessageServiceDb(IDataAccess dataAccess, IEventPublisher eventPublisher, ITranslationService translationService)
        {
            DataAccess = dataAccess;
            EventPublisher = eventPublisher;
            TranslationService = translationService;
        }

        public PossibleSystemMessageDb Get(int systemMessageId)
        {
            var messages = DataAccess.FirstOrDefault<PossibleSystemMessageDb>("Select * from PossibleSystemMessages where SystemMessageId = @systemMessageId", new { systemMessageId });

            if (messages != null)
            {
                messages.MessageTitle = TranslationService.Translate(messages.MessageTitle);
                TranslateSolution(messages);
            }

            return messages;
        }

        private void TranslateSolution(PossibleSystemMessageDb item)
        {
            if (string.IsNullOrEmpty(item.PossibleSolution)) return;

            // Splits on each character of Environment.NewLine, so with "\r\n" either CR or LF ends
            // the first line. Example: "Check cable\r\nRestart" gives "Check cable" as the phrase
            // to translate.
            var firstPhrase = item.PossibleSolution.Split(Environment.NewLine.ToCharArray())[0];
            var translatedSolution = TranslationService.Translate(firstPhrase);
            // Replace swaps every occurrence of the phrase anywhere in the text, not only in the
            // first line.
            item.PossibleSolution = item.PossibleSolution.Replace(firstPhrase, translatedSolution);
        }

        public List<PossibleSystemMessageDb> GetAll()
        {
          // Newest OccuredOn first; each item is translated in place before the list is returned.
          var retval = DataAccess.ToList<PossibleSystemMessageDb>("Select * from PossibleSystemMessages order by OccuredOn DESC");
          foreach (var possibleSystemMessageDb in retval)
          {
            possibleSystemMessageDb.MessageTitle = TranslationService.Translate(possibleSystemMessageDb.MessageTitle);
            TranslateSolution(possibleSystemMessageDb);
          }
          return retval;
        }

        public void DeleteAll()
        {
            DataAccess.Execute("DELETE from PossibleSystemMessages");
        }

        public void Insert(PossibleSystemMessageDb newMessage)
        {
            var currentCount = DataAccess.FirstOrDefault<int>("Select COUNT(*) from PossibleSystemmessages");

            if (currentCount >= MaximumMessagesInDatabase)
            {
                // Removes the row with the smallest SystemMessageId. With 100 rows, one delete
                // plus the insert below leaves the count at 100.
                DataAccess.Execute("Delete from PossibleSystemmessages where SystemMessageId = (Select MIN(SystemMessageID) from PossibleSystemMessages)");
            }

            // SystemMessageId is not written here, so the row's id is left to the database.
            DataAccess.Execute("INSERT INTO PossibleSystemmessages (OccuredOn, Category, ErrorCode, MessageTitle, PossibleSolution, MessageVersion) VALUES (@OccuredOn, @Category, @ErrorCode, @MessageTitle, @PossibleSolution, @MessageVersion)", new { newMessage.OccuredOn, newMessage.Category, newMessage.ErrorCode, newMessage.MessageTitle, newMessage.PossibleSolution, newMessage.MessageVersion });
            // Published only after the row is written; the event carries the caller's object, not
            // a row read back from the table.
            EventPublisher.Publish(new SystemMessagesChangedEvent(newMessage));
        }

        public int MessageCountSince(DateTime sinceThisDay)
        {
            // Counts messages from sinceThisDay up to the current local time, with both ends
            // inclusive, so rows stamped later than now are not counted.
            return DataAccess.FirstOrDefault<int>("Select COUNT(*) from PossibleSystemmessages where OccuredOn >= @sinceThisDay AND OccuredOn <= @now", new { sinceThisDay, now = DateTime.Now });
        }

    }
}
