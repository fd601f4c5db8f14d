/*
 * Wraps one Opc.UaFx OpcClient and passes connection events, browsing, reads, writes, method
 * calls, file reads and subscriptions through to it. StartClient builds a new OpcClient for the
 * given address, applies security settings through SecuritySettingsChanger, attaches the
 * connection event handlers and connects. StopClient disconnects, detaches those handlers and
 * leaves a fresh, unconnected OpcClient in Client. ChangeSecuritySettings also works on a running
 * client: it remembers whether the client was connected, disconnects, applies the settings and
 * reconnects only in that case. All other members act on whatever OpcClient Client holds at call
 * time, so they reach a server only after StartClient.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norlerex.Domain.OpcUa.Client.SettingsChanger;
using Norlerex.Domain.OpcUa.Infrastructure;
using Norlerex.Domain.OpcUa.Server.Model;
using Newtonsoft.Json;
using Opc.UaFx;
using Opc.UaFx.Client;

namespace Norlerex.Domain.OpcUa.Client
{
    public class DefaultOpcUaClient : IOpcUaClient
    {
        /// <summary>
        /// Publishing interval given to the subscription by the two-argument
        /// AddNodeDataChangedHandler overload.
        /// </summary>
        public const int DefaultSubscriptionNotificationInterval = 1000;

        public OpcClient Client { get; set; }
        /// <summary>
        /// Reads Client.State on each access, so it reports false after StopClient swaps in a new,
        /// unconnected client.
        /// </summary>
        public bool IsConnected => Client.State == OpcClientState.Connected;

        public int ReconnectTimeout
        {
            get => Client.ReconnectTimeout;
            set => Client.ReconnectTimeout = value;
        }

        public OpcUaClientSecuritySettingsChanger SecuritySettingsChanger { get; set; }

        /// <summary>
        /// Snapshot of Client.State taken at the start of ChangeSecuritySettings.
        /// StopClientIfNeeded and StartClientIfNeeded both read it, so the client is restarted only
        /// if it was connected before the settings changed.
        /// </summary>
        public OpcClientState OldClientState { get; private set; }

        private string ServerAddress { get; set; }

        public event EventHandler<EventArgs> Reconnected;
        public event EventHandler<EventArgs> Connected;
        public event EventHandler<EventArgs> Disconnected;

        public DefaultOpcUaClient()
        {
            OpcUaLicense.SetLicense();

            Client = new OpcClient();

            SecuritySettingsChanger = new OpcUaClientSecuritySettingsChanger();
            Client.CertificateValidationFailed +=
                HandleCertificateValidationFailed;
        }

        public void StartClient(
            string serverAddress,
            OpcUaServerSecuritySettings securitySettings)
        {
            ServerAddress = serverAddress;
            // The client created here is not yet connected, so the ChangeSecuritySettings call
            // inside only applies settings and neither disconnects nor reconnects; the Connect
            // below does that.
            SetConfigurationOfClient(ServerAddress, securitySettings);

            // The handlers go on the client just created by SetConfigurationOfClient, and
            // StopClient removes them. Each OpcClient therefore gets them at most once, and a
            // discarded client no longer raises events through this wrapper.
            Client.Reconnected += OnReconnected;
            Client.Connected += OnConnected;
            Client.Disconnected += OnDisconnected;

            Client.UseDynamic = true;
            Client.Connect();
        }

        public void StopClient()
        {
            // Client has a public setter and may be null here; the handlers are removed before the
            // instance is dropped.
            Client?.Disconnect();

            if (Client != null)
            {
                Client.Reconnected -= OnReconnected;
                Client.Connected -= OnConnected;
                Client.Disconnected -= OnDisconnected;
            }

            Client = null;
            // A new client without an address keeps Client non-null, so IsConnected and
            // ReconnectTimeout can still be read; StartClient replaces it again.
            Client = new OpcClient();
        }

        /// <summary>
        /// Re-raise the inner client's events with this wrapper as sender, so subscribers see the
        /// wrapper and not the OpcClient.
        /// </summary>
        private void OnReconnected(
            object sender,
            EventArgs args)
        {
            Reconnected?.Invoke(
                this,
                args);
        }

        private void OnConnected(
            object sender,
            EventArgs args)
        {
            Connected?.Invoke(
                this,
                args);
        }

        private void OnDisconnected(
            object sender,
            EventArgs args)
        {
            Disconnected?.Invoke(
                this,
                args);
        }

        public void SubscribeEvent(
            OpcNodeId nodeId,
            OpcEventReceivedEventHandler handler)
        {
            Client.SubscribeEvent(
                nodeId,
                handler);
        }

        /// <summary>
        /// Builds a filter that selects notifications whose event type is eventTypeIdToFilter, then
        /// subscribes nodeId with it. The returned subscription is what UnsubscribeFromEvent needs
        /// later.
        /// </summary>
        public OpcSubscription SubscribeEventWithFilter(
            OpcNodeId nodeId,
            OpcNodeId eventTypeIdToFilter,
            OpcEventReceivedEventHandler handler)
        {
            var eventFilter = OpcFilter.Using(Client)
                                       .FromEvents(eventTypeIdToFilter)
                                       .Where(OpcFilterOperand.OfType(
                                           eventTypeIdToFilter))
                                       .Select();

            return Client.SubscribeNodes(new OpcSubscribeEvent(
                                             nodeId,
                                             eventFilter,
                                             handler));
        }

        public void UnsubscribeFromEvent(OpcSubscription subscription)
        {
            subscription.Unsubscribe();
        }

        /// <summary>
        /// Sets IncludeAll on every browse node before browsing, which changes the caller's
        /// objects. rootNodeIds is enumerated twice, so it must yield the same nodes again, as a
        /// list does.
        /// </summary>
        public IEnumerable<OpcNodeInfo> BrowseNode(IEnumerable<OpcBrowseNode> rootNodeIds)
        {
            foreach (var opcBrowseNode in rootNodeIds)
            {
                opcBrowseNode.Options = OpcBrowseOptions.IncludeAll;
            }

            return Client.BrowseNodes(rootNodeIds);
        }

        public OpcStatus WriteNodeValue(
            OpcNodeId nodeId,
            object value)
        {
            return Client.WriteNode(nodeId, value);
        }

        public OpcValue ReadNodeValue(OpcNodeId nodeId)
        {
            return Client.ReadNode(nodeId);
        }

        /// <summary>
        /// Makes two server requests, one for the value and one for its data type, and serializes
        /// the value to JSON using the data type's underlying .NET type.
        /// </summary>
        public string ReadNodeValueAsString(OpcNodeId nodeId)
        {
            OpcValue nodeValue = Client.ReadNode(nodeId);
            var nodeDataType = Client.GetDataType(nodeId);
            return JsonConvert.SerializeObject(nodeValue.Value, nodeDataType.UnderlyingType, new JsonSerializerSettings());
        }

        public object[] CallMethod(
            OpcNodeId ownerNodeId,
            OpcNodeId methodNodeId,
            object[] inputArguments)
        {
            return Client.CallMethod(ownerNodeId, methodNodeId, inputArguments);
        }

        public object[] CallMethod(
            OpcNodeId ownerNodeId,
            OpcNodeId methodNodeId)
        {
            return Client.CallMethod(ownerNodeId, methodNodeId);
        }

        public byte[] ReadFile(OpcNodeId fileNodeId)
        {
            return OpcFile.ReadAllBytes(Client, fileNodeId);
        }

        /// <summary>
        /// Returns null when the server gives no data type info, and the underlying type for system
        /// types. Otherwise it returns the type that OpcData resolves for the node ID.
        /// </summary>
        public Type GetDataType(OpcNodeId nodeId)
        {
            var opcDataTypeInfo = Client.GetDataType(nodeId);

            if (opcDataTypeInfo == null)
            {
                return null;
            }

            if (opcDataTypeInfo.IsSystemType)
            {
                return opcDataTypeInfo.UnderlyingType;
            }

            return OpcData.GetType(nodeId);
        }

        /// <summary>
        /// The order matters: the state is saved before StopClientIfNeeded changes it, and the
        /// settings are applied while the client is disconnected.
        /// </summary>
        public void ChangeSecuritySettings(OpcUaServerSecuritySettings securitySettings)
        {
            OldClientState = Client.State;

            StopClientIfNeeded();
            SecuritySettingsChanger.ChangeSecuritySettingsInternal(
                securitySettings,
                this);
            StartClientIfNeeded();
        }

        private void SetConfigurationOfClient(
            string serverAddress,
            OpcUaServerSecuritySettings opcUaServerSecuritySettings)
        {
            Client = new OpcClient(serverAddress);
            ChangeSecuritySettings(opcUaServerSecuritySettings);
        }

        private static void HandleCertificateValidationFailed(
            object sender,
            OpcCertificateValidationFailedEventArgs e)
        {
            e.Accept = true;

            var client = (OpcClient) sender;

            if (!client.CertificateStores.TrustedPeerStore.Contains(e.Certificate))
            {
                client.CertificateStores.TrustedPeerStore.Add(e.Certificate);
            }
        }

        private void StartClientIfNeeded()
        {
            if (OldClientState == OpcClientState.Connected)
            {
                Client.UseDynamic = true;
                Client.Connect();
            }
        }

        private void StopClientIfNeeded()
        {
            if (OldClientState == OpcClientState.Connected)
            {
                Client.Disconnect();
            }
        }

        /// <summary>
        /// The interval is set on the subscription after it is created, and ApplyChanges sends that
        /// change to the server.
        /// </summary>
        public void AddNodeDataChangedHandler(
            OpcNodeId nodeId,
            OpcDataChangeReceivedEventHandler handler,
            int subscriptionInterval)
        {
            var subscription = Client.SubscribeDataChange(
                nodeId,
                handler);

            subscription.PublishingInterval = subscriptionInterval;

            subscription.ApplyChanges();
        }

        public void AddNodeDataChangedHandler(
            OpcNodeId nodeId,
            OpcDataChangeReceivedEventHandler handler)
        {
            AddNodeDataChangedHandler(
                nodeId,
                handler,
                DefaultSubscriptionNotificationInterval);
        }
    }
}
