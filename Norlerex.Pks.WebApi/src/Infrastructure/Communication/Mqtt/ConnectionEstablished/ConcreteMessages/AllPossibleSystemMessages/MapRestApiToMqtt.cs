/*
 * Merges per-language lists of system messages into one language-neutral AllSystemMessages payload
 * tagged with the Pks device type. First it builds one SystemMessageCode for each error code of
 * the first language. Then each language adds its title and solution text to the codes it also
 * contains. Codes that appear only in later languages are dropped.
 */
using System.Collections.Generic;
using System.Linq;
using Norlerex.Domain.Models.Topics.DeviceInformations;

namespace Norlerex.Pks.WebApi.Infrastructure.Communication.Mqtt.ConnectionEstablished.ConcreteMessages.AllPossibleSystemMessages
{
    public class MapRestApiToMqtt
    {
        public AllSystemMessages Map(List<PossibleMessageFromApi> allPossibleMessagesInAllLanguages)
        {
            var returnValue = new AllSystemMessages();
            returnValue.DeviceType = KnownDeviceType.Pks;

            InitializeReturnValuesWithErrorCodes(returnValue, allPossibleMessagesInAllLanguages);

            foreach (var currentMessagesForOneLanguage in allPossibleMessagesInAllLanguages)
                AddToReturnValue(returnValue, currentMessagesForOneLanguage);

            return returnValue;
        }

        private static void InitializeReturnValuesWithErrorCodes(AllSystemMessages returnValue,
            List<PossibleMessageFromApi> allPossibleMessagesInAllLanguages)
        {
            // An empty input gives a payload with no messages, and AddToReturnValue then has
            // nothing to attach text to.
            if (allPossibleMessagesInAllLanguages.Count <= 0) return;

            var firstMessagesForOneLanguage = allPossibleMessagesInAllLanguages.First();

            foreach (var currentEntryFromRestApi in firstMessagesForOneLanguage.Messages)
            {
                var newEntry = new SystemMessageCode();
                newEntry.MessageCode = currentEntryFromRestApi.ErrorCode;
                // The version is the highest across all languages, and a language that lacks the
                // code counts as 0. For example, de at version 3 and en at version 5 gives 5.
                newEntry.MessageVersion = allPossibleMessagesInAllLanguages.Max(x =>
                    x.Messages.FirstOrDefault(y => y.ErrorCode == currentEntryFromRestApi.ErrorCode)
                        ?.MessageVersion ?? 0);
                // The category comes from the first language only, even if other languages list a
                // different category.
                newEntry.MessageType = MapCategory(currentEntryFromRestApi.Category);
                returnValue.Messages.Add(newEntry);
            }
        }

        private static void AddToReturnValue(AllSystemMessages returnValue,
            PossibleMessageFromApi currentMessagesForOneLanguage)
        {
            // ToDictionary throws ArgumentException if one language lists the same error code
            // twice, and this aborts the whole Map call.
            var errorCodeMapOfLanguage = currentMessagesForOneLanguage.Messages.ToDictionary(c => c.ErrorCode);


            foreach (var existingInReturnValue in returnValue.Messages)
            {
                // A code missing from this language gets no text for it, so a message can carry
                // fewer representations than there are languages.
                if (!errorCodeMapOfLanguage.ContainsKey(existingInReturnValue.MessageCode)) continue;

                var representation = new SystemMessageTextualRepresentation();
                var valueFromApi = errorCodeMapOfLanguage[existingInReturnValue.MessageCode];

                representation.MessageTitle = valueFromApi.MessageTitle;
                representation.PossibleSolution = valueFromApi.PossibleSolution;
                representation.ValidforLanguageIsoCode = currentMessagesForOneLanguage.TwoLetterIsoCode;

                existingInReturnValue.TextualRepresentation.Add(representation);
            }
        }

        private static SystemMessageType MapCategory(
            Services.Hardware.SystemOverview.SystemMessages.Rest.Model.ErrorCategory errorCategory)
        {
            // Any category other than Info, Warning or Error maps to Unspecified instead of
            // throwing.
            return errorCategory switch
            {
                Services.Hardware.SystemOverview.SystemMessages.Rest.Model.ErrorCategory.Info =>
                    SystemMessageType.Information,
                Services.Hardware.SystemOverview.SystemMessages.Rest.Model.ErrorCategory.Warning =>
                    SystemMessageType.Warning,
                Services.Hardware.SystemOverview.SystemMessages.Rest.Model.ErrorCategory.Error => SystemMessageType
                    .Error,
                _ => SystemMessageType.Unspecified
            };
        }
    }
}
