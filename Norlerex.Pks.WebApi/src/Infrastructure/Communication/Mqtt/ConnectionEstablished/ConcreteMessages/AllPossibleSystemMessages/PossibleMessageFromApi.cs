/*
 * Pairs one two-letter language code with the possible system messages loaded for it; this is the
 * per-language unit that MapRestApiToMqtt merges.
 */
using System.Collections.Generic;
using Norlerex.Pks.Services.Hardware.SystemOverview.SystemMessages.Rest.Model;

namespace Norlerex.Pks.WebApi.Infrastructure.Communication.Mqtt.ConnectionEstablished.ConcreteMessages.AllPossibleSystemMessages
{
    public class PossibleMessageFromApi
    {
        public PossibleMessageFromApi(string twoLetterIsoCode, List<PossibleSystemMessage> messages)
        {
            TwoLetterIsoCode = twoLetterIsoCode;
            Messages = messages;
        }

        /// <summary>
        /// Eg. de
        /// </summary>
        public string TwoLetterIsoCode { get; set; }

        public List<PossibleSystemMessage> Messages { get; }

        public override string ToString()
        {
            // Messages holds the list reference passed to the constructor, so a null list makes
            // this throw.
            return $"{TwoLetterIsoCode} with {Messages.Count} systemmessages";
        }
    }
}
