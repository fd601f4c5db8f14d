/*
 * Turns a data hub payload into RealtimeProcessData when its message type is the realtime process
 * discriminator, and returns null for any other type.
 */
using Norlerex.Ablaufsteuerung.Services.Hardware.ProcessData.Realtime.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure;
using Norlerex.Ablaufsteuerung.Services.Websocket;
using Norlerex.Core.Base.Utilitites.Extensions;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.ProcessData.Realtime
{
    public class RealTimeProcessDataService : IRealTimeProcessDataService
    {
        public RealtimeProcessData HandlePayload(DataHubPayload payload)
        {
            if (!DoesMessageTypeMatch(payload))
            {
                return null;
            }

            return JsonHelper.DeserializePayloadContent<RealtimeProcessData>(payload.Content);
        }

        private static bool DoesMessageTypeMatch(DataHubPayload payload)
        {
            // Compared with IsTheSameIgnoreCase; a null payload throws NullReferenceException when
            // MessageType is read, before any comparison.
            return payload.MessageType.IsTheSameIgnoreCase(HubDiscriminators.RealtimeProcess);
        }
    }
}
