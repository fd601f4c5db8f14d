/*
 * Declares the client contract over the Opc.UaFx OpcClient. It covers starting and stopping
 * against a server address with security settings, browsing, value reads and writes, method calls,
 * file reads, type lookup, data-change handlers and event subscriptions. It also declares
 * Connected, Disconnected and Reconnected events.
 */
using System;
using System.Collections.Generic;
using Norlerex.Domain.OpcUa.Server.Model;
using Opc.UaFx;
using Opc.UaFx.Client;

namespace Norlerex.Domain.OpcUa.Client
{
    public interface IOpcUaClient
    {
        bool                     IsConnected       { get; }
        int                      ReconnectTimeout  { get; set; }
        void                     StartClient(string serverAddress, OpcUaServerSecuritySettings securitySettings);
        void                     StopClient();
        void                     ChangeSecuritySettings(OpcUaServerSecuritySettings securitySettings);
        /// <summary>
        /// The wrapped OpcClient has a public setter, so callers can reach or replace the
        /// underlying client directly.
        /// </summary>
        OpcClient                Client                          { get; set; }
        IEnumerable<OpcNodeInfo> BrowseNode(IEnumerable<OpcBrowseNode> rootNodeIds);
        OpcValue                 ReadNodeValue(OpcNodeId nodeId);
        OpcStatus                WriteNodeValue(OpcNodeId nodeId, object value);
        object[]                 CallMethod(OpcNodeId ownerNodeId, OpcNodeId methodNodeId, object[] inputArguments);
        object[]                 CallMethod(OpcNodeId ownerNodeId, OpcNodeId methodNodeId);
        byte[]                   ReadFile(OpcNodeId fileNodeId);
        Type                     GetDataType(OpcNodeId nodeId);
        void                     AddNodeDataChangedHandler(OpcNodeId nodeId, OpcDataChangeReceivedEventHandler handler);
        void                     AddNodeDataChangedHandler(OpcNodeId nodeId, OpcDataChangeReceivedEventHandler handler, int subscriptionInterval);
        void                     SubscribeEvent(OpcNodeId nodeId, OpcEventReceivedEventHandler handler);
        /// <summary>
        /// Only this subscribe call returns its OpcSubscription, which is the handle
        /// UnsubscribeFromEvent takes; SubscribeEvent returns nothing to release it with.
        /// </summary>
        OpcSubscription          SubscribeEventWithFilter(OpcNodeId nodeId, OpcNodeId eventTypeIdToFilter, OpcEventReceivedEventHandler handler);
        void                     UnsubscribeFromEvent(OpcSubscription subscription);

        event EventHandler<EventArgs> Reconnected;
        event EventHandler<EventArgs> Connected;
        event EventHandler<EventArgs> Disconnected;
    }
}
