// Stand-in for the OPC UA SDK Opc.UaFx.Client (not served): a client that browses, reads, writes,
// calls methods, reads files and subscribes over the loopback transport (Transport.cs). It always
// connects to 127.0.0.1 at the port of its server address.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Opc.UaFx.Client
{
    public enum OpcClientState { Disconnected, Connecting, Connected, Reconnecting, Disconnecting }

    public class OpcClientIdentity
    {
        public OpcClientIdentity(string userName, string password) { UserName = userName; Password = password; }
        protected OpcClientIdentity() { }
        public string UserName { get; }
        public string Password { get; }
    }

    public class OpcCertificateIdentity : OpcClientIdentity
    {
        public OpcCertificateIdentity(X509Certificate2 certificate) { Certificate = certificate; }
        public X509Certificate2 Certificate { get; }
    }

    public sealed class OpcClientSecurity
    {
        public OpcSecurityPolicy EndpointPolicy { get; set; }
        public OpcClientIdentity UserIdentity { get; set; }
        public bool VerifyServersCertificateDomains { get; set; }
        public bool AutoAcceptUntrustedCertificates { get; set; }
    }

    [Flags]
    public enum OpcBrowseOptions { None = 0, IncludeReferences = 1, IncludeChildren = 2, IncludeAll = 3 }

    public class OpcBrowseNode
    {
        public OpcBrowseNode(OpcNodeId nodeId) { NodeId = nodeId; }
        public OpcNodeId NodeId { get; }
        public OpcBrowseOptions Options { get; set; }
    }

    public sealed class OpcNodeReference
    {
        internal OpcNodeReference(OpcNodeId typeDefinitionId) { TypeDefinitionId = typeDefinitionId; }
        public OpcNodeId TypeDefinitionId { get; }
    }

    public sealed class OpcTypeDefinitionInfo
    {
        internal OpcTypeDefinitionInfo(OpcName name, OpcNodeId baseTypeId) { Name = name; BaseTypeId = baseTypeId; }
        public OpcName Name { get; }
        public OpcNodeId BaseTypeId { get; }
    }

    public class OpcNodeInfo
    {
        private readonly List<OpcNodeInfo> ChildInfos = new List<OpcNodeInfo>();

        internal OpcNodeInfo(JObject description)
        {
            NodeId = (string)description["id"];
            Name = (string)description["name"];
            DisplayName = (string)description["name"];
            Reference = new OpcNodeReference((string)description["typeDef"]);
            foreach (var child in (description["children"] as JArray ?? new JArray()).OfType<JObject>())
                ChildInfos.Add(Create(child));
        }

        public OpcNodeId NodeId { get; }
        public OpcName Name { get; }
        public string DisplayName { get; }
        public OpcNodeReference Reference { get; }
        public IEnumerable<OpcNodeInfo> Children() => ChildInfos;

        internal static OpcNodeInfo Create(JObject description)
        {
            switch ((string)description["cls"])
            {
                case "Method": return new OpcMethodNodeInfo(description);
                case "Variable": return new OpcVariableNodeInfo(description);
                default: return new OpcObjectNodeInfo(description);
            }
        }

        internal static OpcDataTypeInfo TypeOf(JToken type)
        {
            if (!(type is JObject description)) return null;
            var typeName = (string)description["typeName"];
            var resolved = OpcData.GetType((string)description["id"]) ?? (typeName == null ? null : Type.GetType(typeName));
            var members = (description["enum"] as JArray)?.Select(m => new OpcEnumMember((string)m["n"], (long)m["v"])).ToArray();
            return new OpcDataTypeInfo(resolved ?? typeof(object), (string)description["id"], (bool)description["system"],
                (string)description["name"], members != null, members);
        }
    }

    public class OpcObjectNodeInfo : OpcNodeInfo
    {
        internal OpcObjectNodeInfo(JObject description) : base(description)
        {
            TypeDefinitionId = (string)description["typeDef"];
            TypeDefinition = new OpcTypeDefinitionInfo((string)description["typeDefName"], (string)description["baseType"] ?? OpcObjectTypes.BaseObjectType.ToString());
        }

        public OpcNodeId TypeDefinitionId { get; }
        public OpcTypeDefinitionInfo TypeDefinition { get; }
    }

    public class OpcVariableNodeInfo : OpcNodeInfo
    {
        internal OpcVariableNodeInfo(JObject description) : base(description) { DataType = TypeOf(description["dataType"]); }
        public OpcDataTypeInfo DataType { get; }
    }

    public sealed class OpcArgumentInfo
    {
        internal OpcArgumentInfo(JObject description)
        {
            Name = (string)description["name"];
            DataType = OpcNodeInfo.TypeOf(description["dataType"]);
            DataTypeId = DataType.TypeId;
            IsArray = (bool)description["dataType"]["isArray"];
        }

        public string Name { get; }
        public OpcDataTypeInfo DataType { get; }
        public OpcNodeId DataTypeId { get; }
        public bool IsArray { get; }
    }

    public class OpcMethodNodeInfo : OpcNodeInfo
    {
        private readonly JArray Inputs;
        private readonly JArray Outputs;

        internal OpcMethodNodeInfo(JObject description) : base(description)
        {
            Inputs = description["inputs"] as JArray ?? new JArray();
            Outputs = description["outputs"] as JArray ?? new JArray();
        }

        public IEnumerable<OpcArgumentInfo> GetInputArguments() => Inputs.OfType<JObject>().Select(x => new OpcArgumentInfo(x)).ToList();
        public IEnumerable<OpcArgumentInfo> GetOutputArguments() => Outputs.OfType<JObject>().Select(x => new OpcArgumentInfo(x)).ToList();
    }

    public sealed class OpcBrowsePath
    {
        internal OpcBrowsePath(string path) { Path = path; }
        public string Path { get; }
        public override string ToString() => Path;
    }

    public sealed class OpcSimpleAttributeOperand
    {
        internal OpcSimpleAttributeOperand(string path) { NodePath = new OpcBrowsePath(path); }
        public OpcBrowsePath NodePath { get; }
    }

    public sealed class OpcFilterOperand
    {
        private OpcFilterOperand(OpcNodeId typeId) { TypeId = typeId; }
        public OpcNodeId TypeId { get; }
        public static OpcFilterOperand OfType(OpcNodeId typeId) => new OpcFilterOperand(typeId);
    }

    public sealed class OpcEventFilter
    {
        internal OpcEventFilter(OpcNodeId eventTypeId, IEnumerable<string> fields)
        {
            EventTypeId = eventTypeId;
            SelectClause = fields.Select(f => new OpcSimpleAttributeOperand(f)).ToList();
        }

        public OpcNodeId EventTypeId { get; }
        public IReadOnlyList<OpcSimpleAttributeOperand> SelectClause { get; }
    }

    public sealed class OpcFilterBuilder
    {
        private OpcNodeId EventTypeId;
        internal OpcFilterBuilder() { }
        public OpcFilterBuilder FromEvents(OpcNodeId eventTypeId) { EventTypeId = eventTypeId; return this; }
        public OpcFilterBuilder Where(OpcFilterOperand operand) { EventTypeId = operand.TypeId ?? EventTypeId; return this; }

        /// <summary>Selects every field the server reports for the event.</summary>
        public OpcEventFilter Select() => new OpcEventFilter(EventTypeId, new string[0]);
    }

    public static class OpcFilter
    {
        public static OpcFilterBuilder Using(OpcClient client) => new OpcFilterBuilder();
    }

    /// <summary>The fields of one received event, as selected by the filter.</summary>
    public sealed class OpcEventNodeView
    {
        private readonly JObject Fields;

        internal OpcEventNodeView(OpcEventFilter filter, JObject fields)
        {
            Fields = fields;
            Filter = filter == null || filter.SelectClause.Count == 0 ? new OpcEventFilter(filter?.EventTypeId, fields.Properties().Select(p => p.Name)) : filter;
        }

        public OpcEventFilter Filter { get; }
        public T Get<T>(string path) => Fields.TryGetValue(path, out var token) ? (T)OpcWire.FromToken(token, typeof(T) == typeof(object) ? null : typeof(T)) : default;
    }

    public class OpcEventReceivedEventArgs : EventArgs
    {
        internal OpcEventReceivedEventArgs(OpcEventNode eventNode) { Event = eventNode; }
        public OpcEventNode Event { get; }
    }

    public delegate void OpcEventReceivedEventHandler(object sender, OpcEventReceivedEventArgs e);

    public sealed class OpcMonitoredItem
    {
        internal OpcMonitoredItem(OpcNodeId nodeId, OpcValue value) { NodeId = nodeId; Value = value; }
        public OpcNodeId NodeId { get; }
        public OpcValue Value { get; }
    }

    public class OpcDataChangeReceivedEventArgs : EventArgs
    {
        internal OpcDataChangeReceivedEventArgs(OpcMonitoredItem item) { Item = item; }
        public OpcMonitoredItem Item { get; }
    }

    public delegate void OpcDataChangeReceivedEventHandler(object sender, OpcDataChangeReceivedEventArgs e);

    public sealed class OpcSubscribeEvent
    {
        public OpcSubscribeEvent(OpcNodeId nodeId, OpcEventFilter filter, OpcEventReceivedEventHandler handler)
        {
            NodeId = nodeId;
            Filter = filter;
            Handler = handler;
        }

        public OpcNodeId NodeId { get; }
        public OpcEventFilter Filter { get; }
        public OpcEventReceivedEventHandler Handler { get; }
    }

    /// <summary>
    /// An event subscription holds its own connection that the server writes events to; a data
    /// change subscription reads the node every publishing interval and reports changed values.
    /// </summary>
    public sealed class OpcSubscription
    {
        private readonly Action<OpcSubscription> Start;
        private readonly Action Stop;

        internal OpcSubscription(Action<OpcSubscription> start, Action stop)
        {
            Start = start;
            Stop = stop;
        }

        public int PublishingInterval { get; set; } = 1000;
        public void ApplyChanges() => Start?.Invoke(this);
        public void Unsubscribe() => Stop();
    }

    public class OpcClient : IDisposable
    {
        private TcpClient Connection;
        private StreamReader Reader;
        private StreamWriter Writer;
        private readonly object SyncRoot = new object();

        public OpcClient() { }
        public OpcClient(string serverAddress) { ServerAddress = new Uri(serverAddress); }

        public Uri ServerAddress { get; set; }
        public OpcClientState State { get; private set; } = OpcClientState.Disconnected;
        public int ReconnectTimeout { get; set; } = 10000;
        public bool UseDynamic { get; set; }
        public OpcClientSecurity Security { get; } = new OpcClientSecurity();
        public OpcCertificateStores CertificateStores { get; } = new OpcCertificateStores();

        public event EventHandler Connected;
        public event EventHandler Disconnected;
        public event EventHandler Reconnected;
        public event EventHandler<OpcCertificateValidationFailedEventArgs> CertificateValidationFailed;

        public void Connect()
        {
            State = OpcClientState.Connecting;
            try
            {
                Open(out Connection, out Reader, out Writer);
            }
            catch
            {
                State = OpcClientState.Disconnected;
                throw;
            }
            State = OpcClientState.Connected;
            Connected?.Invoke(this, EventArgs.Empty);
        }

        public void Disconnect()
        {
            if (State == OpcClientState.Disconnected) return;
            Connection?.Dispose();
            Connection = null;
            State = OpcClientState.Disconnected;
            Disconnected?.Invoke(this, EventArgs.Empty);
        }

        public void Dispose() => Disconnect();

        private void Open(out TcpClient connection, out StreamReader reader, out StreamWriter writer)
        {
            var port = ServerAddress != null && ServerAddress.Port > 0 ? ServerAddress.Port : 4840;
            connection = new TcpClient();
            connection.Connect(IPAddress.Loopback, port);
            var stream = connection.GetStream();
            reader = new StreamReader(stream, new UTF8Encoding(false));
            writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true };
            var identity = Security.UserIdentity;
            var hello = new JObject
            {
                ["op"] = "hello",
                ["user"] = identity is OpcCertificateIdentity ? null : identity?.UserName,
                ["password"] = identity?.Password,
                ["certificate"] = (identity as OpcCertificateIdentity)?.Certificate?.Thumbprint
            };
            writer.WriteLine(hello.ToString(Formatting.None));
            var answer = JObject.Parse(reader.ReadLine() ?? "{\"error\":\"BadConnectionClosed\"}");
            if (answer["error"] != null)
            {
                connection.Dispose();
                throw new OpcException((string)answer["error"]);
            }
        }

        private JObject Request(JObject request)
        {
            lock (SyncRoot)
            {
                if (State != OpcClientState.Connected) throw new OpcException("BadNotConnected");
                string line;
                try
                {
                    Writer.WriteLine(request.ToString(Formatting.None));
                    line = Reader.ReadLine();
                }
                catch (IOException) { line = null; }
                if (line == null)
                {
                    Disconnect();
                    throw new OpcException("BadConnectionClosed");
                }
                var answer = JObject.Parse(line);
                if (answer["error"] != null) throw new OpcException((string)answer["error"]);
                return answer;
            }
        }

        public IEnumerable<OpcNodeInfo> BrowseNodes(IEnumerable<OpcBrowseNode> nodes)
            => nodes.Select(n => OpcNodeInfo.Create((JObject)Request(new JObject { ["op"] = "browse", ["id"] = n.NodeId.ToString() })["node"])).ToList();

        public OpcNodeInfo BrowseNode(OpcNodeId nodeId) => BrowseNodes(new[] { new OpcBrowseNode(nodeId) }).First();

        public OpcValue ReadNode(OpcNodeId nodeId)
        {
            var answer = Request(new JObject { ["op"] = "read", ["id"] = nodeId.ToString() });
            var status = (string)answer["status"] == OpcStatusCode.Good.ToString() ? OpcStatusCode.Good : OpcStatusCode.Bad;
            return new OpcValue(OpcWire.FromToken(answer["value"]), new OpcStatus(status));
        }

        public OpcStatus WriteNode(OpcNodeId nodeId, object value)
        {
            var answer = Request(new JObject { ["op"] = "write", ["id"] = nodeId.ToString(), ["value"] = OpcWire.ToToken(value) });
            return new OpcStatus((string)answer["status"] == OpcStatusCode.Good.ToString() ? OpcStatusCode.Good : OpcStatusCode.Bad);
        }

        public object[] CallMethod(OpcNodeId ownerNodeId, OpcNodeId methodNodeId, params object[] inputArguments)
        {
            var answer = Request(new JObject
            {
                ["op"] = "call",
                ["owner"] = ownerNodeId?.ToString(),
                ["method"] = methodNodeId.ToString(),
                ["args"] = new JArray((inputArguments ?? new object[0]).Select(OpcWire.ToToken))
            });
            return ((JArray)answer["outputs"]).Select(OpcWire.FromToken).ToArray();
        }

        public OpcDataTypeInfo GetDataType(OpcNodeId nodeId)
            => OpcNodeInfo.TypeOf(Request(new JObject { ["op"] = "datatype", ["id"] = nodeId.ToString() })["type"]);

        internal byte[] ReadFile(OpcNodeId nodeId)
            => Convert.FromBase64String((string)Request(new JObject { ["op"] = "file", ["id"] = nodeId.ToString() })["data"]);

        public OpcSubscription SubscribeDataChange(OpcNodeId nodeId, OpcDataChangeReceivedEventHandler handler)
        {
            var cancellation = new CancellationTokenSource();
            var started = 0;
            return new OpcSubscription(subscription =>
            {
                if (Interlocked.Exchange(ref started, 1) == 1) return;
                Task.Run(async () =>
                {
                    string last = null;
                    while (!cancellation.IsCancellationRequested)
                    {
                        try
                        {
                            var value = ReadNode(nodeId);
                            var text = JsonConvert.SerializeObject(value.Value);
                            if (text != last)
                            {
                                last = text;
                                handler(this, new OpcDataChangeReceivedEventArgs(new OpcMonitoredItem(nodeId, value)));
                            }
                        }
                        catch (Exception) { }
                        try { await Task.Delay(subscription.PublishingInterval, cancellation.Token); } catch (TaskCanceledException) { }
                    }
                });
            }, cancellation.Cancel);
        }

        public OpcSubscription SubscribeEvent(OpcNodeId nodeId, OpcEventReceivedEventHandler handler)
            => SubscribeNodes(new OpcSubscribeEvent(nodeId, null, handler));

        public OpcSubscription SubscribeNodes(OpcSubscribeEvent subscribeEvent)
        {
            Open(out var connection, out var reader, out var writer);
            writer.WriteLine(new JObject { ["op"] = "subscribe", ["id"] = subscribeEvent.NodeId.ToString(), ["type"] = subscribeEvent.Filter?.EventTypeId?.ToString() }.ToString(Formatting.None));
            reader.ReadLine();
            Task.Run(() =>
            {
                try
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        var message = JObject.Parse(line);
                        var eventNode = new OpcEventNode(null, (string)message["event"]);
                        eventNode.DataStore = new OpcEventNodeView(subscribeEvent.Filter, (JObject)message["fields"]);
                        subscribeEvent.Handler?.Invoke(this, new OpcEventReceivedEventArgs(eventNode));
                    }
                }
                catch (Exception) { }
            });
            return new OpcSubscription(null, connection.Dispose);
        }
    }

    public static class OpcFile
    {
        public static byte[] ReadAllBytes(OpcClient client, OpcNodeId fileNodeId) => client.ReadFile(fileNodeId);
    }
}
