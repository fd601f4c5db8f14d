/*
 * Contract for a node that takes an incoming payload together with an OpcContext.
 */
using Opc.UaFx;

namespace Norlerex.Domain.OpcUa.RealTimeNodes
{
    public interface IWebsocketVariableNode
    {
        void HandlePayload(object payload, OpcContext context);
    }
}
