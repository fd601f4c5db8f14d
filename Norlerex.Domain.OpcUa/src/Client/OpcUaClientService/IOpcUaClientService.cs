/*
 * String-keyed facade over IOpcUaClient: node ids arrive as strings, and results come back as
 * OpcNodeInfoModel lists, plain objects or bytes, with JsonSerializerSettings held alongside.
 */
using System.Collections.Generic;
using Norlerex.Domain.OpcUa.Client.OpcUaClientService.Model;
using Norlerex.Domain.OpcUa.Server.Model;
using Newtonsoft.Json;
using Opc.UaFx;
using Opc.UaFx.Client;

namespace Norlerex.Domain.OpcUa.Client.OpcUaClientService
{
    public interface IOpcUaClientService
    {
        void                     StartClient(string serverAddress, OpcUaServerSecuritySettings securitySettings);
        void                     StopClient();
        IOpcUaClient             OpcUaClient   { get; set; }
        bool                     IsConnected   { get; }
        List<OpcNodeInfoModel>   BrowseNode(string rootNodeId);
        JsonSerializerSettings   SerializerSettings { get; set; }
        object                   ReadNodeValue(string nodeId);
        byte[]                   ReadFile(string nodeId);
        object                   ReadMethodNode(string ownerNodeId, string methodNodeId, InputPostArgumentModel[] inputArguments);
        void                     Subscribe(string nodeId, string eventTypeIdToFilter, OpcEventReceivedEventHandler handler);
        /// <summary>
        /// Takes the same node id and event type pair as Subscribe rather than a subscription
        /// handle, so that pair is the only identification it receives.
        /// </summary>
        void                     Unsubscribe(string nodeId, string eventTypeIdToFilter);
        
    }
}
