/*
 * Declares a handler that turns a DataHubPayload into RealtimeProcessData and is tagged
 * WebsocketGet. Unlike the other services here, it returns a plain value rather than a Task.
 */
using Norlerex.Ablaufsteuerung.Services.Hardware.ProcessData.Realtime.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.CustomAttributes;
using Norlerex.Ablaufsteuerung.Services.Websocket;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.ProcessData.Realtime
{
    [ApiPath("/processdata/realtime")]
    public interface IRealTimeProcessDataService
    {
        [ApiMethod(ApiMethod.WebsocketGet)]
        RealtimeProcessData HandlePayload(DataHubPayload payload);
    }
}
