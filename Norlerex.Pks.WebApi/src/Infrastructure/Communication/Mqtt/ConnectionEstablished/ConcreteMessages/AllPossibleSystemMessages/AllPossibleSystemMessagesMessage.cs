/*
 * Collects the whole catalogue of possible system messages in German and English, turns it into
 * one MQTT AllSystemMessages payload and publishes it through the device-information service. Send
 * loads each language from the message store, pairs it with its language code and passes the list
 * to MapRestApiToMqtt. The order matters: the mapper takes its code list and categories from the
 * first entry, which here is German.
 */
using System.Collections.Generic;
using Norlerex.Domain.Models.Topics.DeviceInformations;
using Norlerex.Domain.Mqtt.Topics.DeviceInformations;
using Norlerex.Pks.WebApi.Domain.SystemOverview.Messages.Storage;

namespace Norlerex.Pks.WebApi.Infrastructure.Communication.Mqtt.ConnectionEstablished.ConcreteMessages.AllPossibleSystemMessages
{
    public class AllPossibleSystemMessagesMessage : IConcreteMessage
    {
        private readonly IDeviceInformationsService DeviceInformationsService;
        private readonly MapRestApiToMqtt MapRestApiToMqtt;
        private readonly PossibleSystemMessageDbCreaterAll PossibleSystemMessageDb;

        public AllPossibleSystemMessagesMessage(
            IDeviceInformationsService deviceInformationsService,
            MapRestApiToMqtt mapRestApiToMqtt,
            PossibleSystemMessageDbCreaterAll possibleSystemMessageDb)
        {
            DeviceInformationsService = deviceInformationsService;
            MapRestApiToMqtt = mapRestApiToMqtt;
            PossibleSystemMessageDb = possibleSystemMessageDb;
        }

        public virtual void Send()
        {
            var allpossibleMessagesInAllLanguages = new List<PossibleMessageFromApi>();

            allpossibleMessagesInAllLanguages.Add(GetForLanguage("de"));
            allpossibleMessagesInAllLanguages.Add(GetForLanguage("en"));


            AllSystemMessages mqttMessages =
                MapRestApiToMqtt.Map(allpossibleMessagesInAllLanguages);

            DeviceInformationsService.SendAllSystemMessages(mqttMessages);
        }

        private PossibleMessageFromApi GetForLanguage(string twoLetterIsoCode)
        {
            var messages = PossibleSystemMessageDb.GetAllSupportedMessages(twoLetterIsoCode);
            return new PossibleMessageFromApi(twoLetterIsoCode, messages);
        }

        /// <summary>
        /// When NewConnectionEstablished sorts the registered messages by Step before sending, step
        /// 2 places this message after any lower-numbered step.
        /// </summary>
        public int Step => 2;
    }
}
