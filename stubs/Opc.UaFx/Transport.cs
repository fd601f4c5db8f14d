// Stand-in for the OPC UA SDK (not served): the loopback transport. One JSON object a line over
// TCP on 127.0.0.1: hello (identity), browse, read, write, call, datatype, file and subscribe;
// a subscribe connection then receives the events reported below the subscribed node.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace Opc.UaFx.Server
{
    internal sealed class OpcLoopbackListener : IDisposable
    {
        private readonly OpcServer Server;
        private readonly TcpListener Listener;
        private readonly List<Subscriber> Subscribers = new List<Subscriber>();
        private readonly List<TcpClient> Connections = new List<TcpClient>();

        private sealed class Subscriber
        {
            public OpcNodeId NodeId;
            public OpcNodeId EventTypeId;
            public StreamWriter Writer;
        }

        public OpcLoopbackListener(OpcServer server, int port)
        {
            Server = server;
            Listener = new TcpListener(IPAddress.Loopback, port);
            Listener.Start();
            Task.Run(AcceptLoop);
        }

        private async Task AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try { client = await Listener.AcceptTcpClientAsync().ConfigureAwait(false); }
                catch (Exception) { return; }
                lock (Connections) Connections.Add(client);
                _ = Task.Run(() => Serve(client));
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    var stream = client.GetStream();
                    var reader = new StreamReader(stream, new UTF8Encoding(false));
                    var writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true };
                    var hello = JObject.Parse(reader.ReadLine() ?? "{}");
                    var allowed = Server.Security.Authenticate((string)hello["user"], (string)hello["password"], (string)hello["certificate"]);
                    writer.WriteLine(allowed ? "{\"ok\":true}" : "{\"error\":\"BadUserAccessDenied\"}");
                    if (!allowed) return;

                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        var request = JObject.Parse(line);
                        if ((string)request["op"] == "subscribe")
                        {
                            var subscriber = new Subscriber { NodeId = (string)request["id"], EventTypeId = (string)request["type"], Writer = writer };
                            lock (Subscribers) Subscribers.Add(subscriber);
                            writer.WriteLine("{\"ok\":true}");
                            while (reader.ReadLine() != null) { }
                            lock (Subscribers) Subscribers.Remove(subscriber);
                            return;
                        }
                        JObject response;
                        try { response = Handle(request); }
                        catch (Exception e) { response = new JObject { ["error"] = (e.InnerException ?? e).Message }; }
                        writer.WriteLine(response.ToString(Formatting.None));
                    }
                }
                catch (IOException) { }
                catch (ObjectDisposedException) { }
                finally { lock (Connections) Connections.Remove(client); }
            }
        }

        private IOpcNode Node(JObject request, string key = "id")
        {
            var id = (string)request[key];
            return Server.FindNode(id) ?? throw new OpcException("BadNodeIdUnknown: " + id);
        }

        private JObject Handle(JObject request)
        {
            switch ((string)request["op"])
            {
                case "browse":
                    var id = OpcNodeId.Parse((string)request["id"]);
                    if (id == OpcObjectTypes.ObjectsFolder)
                        return new JObject { ["node"] = new JObject { ["id"] = id.ToString(), ["name"] = "Objects", ["cls"] = "Object", ["typeDef"] = OpcObjectTypes.FolderType.ToString(), ["children"] = new JArray(Server.ObjectNodes.Select(OpcWire.Describe)) } };
                    return new JObject { ["node"] = OpcWire.Describe(Node(request)) };
                case "read":
                    var variable = Node(request) as OpcVariableNode ?? throw new OpcException("BadNodeClassInvalid");
                    var read = variable.ReadVariableValue(new OpcReadVariableValueContext(ContextOf(variable), variable));
                    return new JObject { ["value"] = OpcWire.ToToken(read?.Value), ["status"] = variable.Status.Code.ToString() };
                case "write":
                    var target = Node(request) as OpcVariableNode ?? throw new OpcException("BadNodeClassInvalid");
                    if ((target.AccessLevel & OpcAccessLevel.CurrentWrite) == 0) return new JObject { ["status"] = OpcStatusCode.Bad.ToString() };
                    target.WriteVariableValue(new OpcWriteVariableValueContext(ContextOf(target), target), OpcWire.ForWrite(request["value"], target.Value?.GetType()));
                    return new JObject { ["status"] = target.Status.Code.ToString() };
                case "call":
                    var method = Node(request, "method") as OpcMethodNode ?? throw new OpcException("BadMethodInvalid");
                    var args = (request["args"] as JArray ?? new JArray()).ToList();
                    var inputs = method.InputArguments.Select((a, i) => i < args.Count ? OpcWire.FromToken(args[i], a.DataType) : null).ToArray();
                    var outputs = method.Call(ContextOf(method), inputs);
                    return new JObject { ["outputs"] = new JArray(outputs.Select(OpcWire.ToToken)) };
                case "datatype":
                    var typeNodeId = OpcNodeId.Parse((string)request["id"]);
                    var node = Server.FindNode(typeNodeId);
                    var type = node is OpcVariableNode v ? (v.Value?.GetType() ?? OpcData.GetType(v.DataTypeId)) : node is OpcDataTypeNode d ? d.DataType : OpcData.GetType(typeNodeId);
                    return type == null ? new JObject() : new JObject { ["type"] = OpcWire.DescribeType(type) };
                case "file":
                    var file = (Node(request) as OpcFileNode)?.File ?? throw new OpcException("BadNodeClassInvalid");
                    using (var content = file.Open(OpcFileMode.Read))
                    using (var copy = new MemoryStream())
                    {
                        content.CopyTo(copy);
                        return new JObject { ["data"] = Convert.ToBase64String(copy.ToArray()) };
                    }
                default:
                    throw new OpcException("BadServiceUnsupported");
            }
        }

        private OpcContext ContextOf(IOpcNode node) => Server.NodeManagers.FirstOrDefault(m => m.Find(node.Id) != null)?.SystemContext ?? new OpcContext(null);

        public void Publish(OpcEventNode eventNode, IOpcNode source)
        {
            var line = OpcWire.DescribeEvent(eventNode).ToString(Formatting.None);
            List<Subscriber> targets;
            lock (Subscribers)
                targets = Subscribers.Where(s => IsAtOrAbove(s.NodeId, source ?? eventNode) &&
                                                 (s.EventTypeId == null || s.EventTypeId == eventNode.EventTypeId)).ToList();
            foreach (var target in targets)
            {
                try { lock (target.Writer) target.Writer.WriteLine(line); }
                catch (Exception) { }
            }
        }

        private static bool IsAtOrAbove(OpcNodeId subscribed, IOpcNode node)
        {
            if (subscribed == OpcObjectTypes.ObjectsFolder || subscribed == new OpcNodeId(2253, 0)) return true;
            for (var current = node; current != null; current = current.Parent)
                if (current.Id == subscribed) return true;
            return false;
        }

        /// <summary>Stops listening and closes every session, subscriptions included.</summary>
        public void Dispose()
        {
            Listener.Stop();
            lock (Connections)
            {
                foreach (var connection in Connections) connection.Dispose();
                Connections.Clear();
            }
            lock (Subscribers) Subscribers.Clear();
        }
    }
}

namespace Opc.UaFx
{
    public class OpcException : Exception
    {
        public OpcException(string message) : base(message) { }
    }

    internal static class OpcWire
    {
        private static readonly JsonSerializer Serializer = JsonSerializer.Create(new JsonSerializerSettings { ReferenceLoopHandling = ReferenceLoopHandling.Ignore, ContractResolver = new OpcMemberResolver() });

        /// <summary>Members marked [OpcDataTypeMember] travel even where [JsonIgnore] keeps them out of JSON.</summary>
        private sealed class OpcMemberResolver : DefaultContractResolver
        {
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                if (member.GetCustomAttribute<OpcDataTypeMemberAttribute>() != null) property.Ignored = false;
                return property;
            }
        }

        public static JToken ToToken(object value) => value == null ? JValue.CreateNull() : JToken.FromObject(value, Serializer);

        public static object FromToken(JToken token, Type type)
        {
            if (token == null || token.Type == JTokenType.Null) return null;
            if (type == null || type == typeof(object)) return token is JValue value ? value.Value : token;
            return token.ToObject(type, Serializer);
        }

        /// <summary>A plain value takes the type of the node's current plain value; the node reads the rest.</summary>
        public static object ForWrite(JToken token, Type currentType)
        {
            if (!(token is JValue value)) return currentType == null || currentType.IsPrimitive ? token : FromToken(token, currentType);
            if (value.Value is IConvertible && currentType != null && (currentType.IsPrimitive || currentType.IsEnum || currentType == typeof(decimal)))
                return currentType.IsEnum ? Enum.ToObject(currentType, value.Value) : Convert.ChangeType(value.Value, currentType, System.Globalization.CultureInfo.InvariantCulture);
            return value.Value;
        }

        /// <summary>Plain values come back as .NET values, structures and arrays as JSON tokens.</summary>
        public static object FromToken(JToken token) => FromToken(token, null);

        public static JObject DescribeType(Type type)
        {
            var elementType = type.IsArray ? type.GetElementType() : type;
            var info = OpcData.GetTypeInfoOrDefault(elementType);
            return new JObject
            {
                ["id"] = info.TypeId.ToString(),
                ["name"] = info.Name.Value,
                ["typeName"] = elementType.AssemblyQualifiedName,
                ["system"] = info.IsSystemType,
                ["isArray"] = type.IsArray,
                ["enum"] = elementType.IsEnum ? new JArray(info.GetEnumMembers().Select(m => new JObject { ["n"] = m.Name, ["v"] = m.Value })) : null
            };
        }

        public static JObject Describe(IOpcNode node)
        {
            var description = new JObject
            {
                ["id"] = node.Id.ToString(),
                ["name"] = node.Name?.Value,
                ["typeDef"] = (node as OpcNode)?.TypeDefinitionId?.ToString()
            };
            switch (node)
            {
                case OpcMethodNode method:
                    description["cls"] = "Method";
                    description["inputs"] = new JArray(method.InputArguments.Select(DescribeArgument));
                    description["outputs"] = new JArray(method.OutputArguments.Select(DescribeArgument));
                    break;
                case OpcVariableNode variable:
                    description["cls"] = "Variable";
                    var type = variable.Value?.GetType() ?? OpcData.GetType(variable.DataTypeId);
                    if (type != null) description["dataType"] = DescribeType(type);
                    break;
                case OpcFileNode _:
                    description["cls"] = "Object";
                    description["typeDefName"] = "FileType";
                    break;
                case OpcEventNode eventNode:
                    description["cls"] = "Object";
                    description["typeDef"] = eventNode.EventTypeId?.ToString();
                    description["typeDefName"] = eventNode.EventTypeId?.ValueAsString;
                    description["baseType"] = OpcObjectTypes.BaseEventType.ToString();
                    break;
                default:
                    description["cls"] = "Object";
                    description["typeDefName"] = node is OpcFolderNode ? "FolderType" : "BaseObjectType";
                    break;
            }
            description["children"] = new JArray(node.Children(null).Select(Describe));
            return description;
        }

        private static JObject DescribeArgument(OpcArgument argument)
            => new JObject { ["name"] = argument.Name, ["dataType"] = DescribeType(argument.DataType ?? typeof(object)) };

        public static JObject DescribeEvent(OpcEventNode eventNode)
        {
            var fields = new JObject
            {
                ["EventType"] = eventNode.EventTypeId?.ToString(),
                ["SourceNode"] = eventNode.SourceNodeId?.ToString(),
                ["SourceName"] = eventNode.SourceName,
                ["Time"] = eventNode.Time,
                ["ReceiveTime"] = eventNode.ReceiveTime,
                ["Message"] = eventNode.Message,
                ["Severity"] = eventNode.Severity
            };
            foreach (var child in eventNode.Children(null).OfType<OpcVariableNode>())
                fields[child.Name.Value.Substring(child.Name.Value.IndexOf(':') + 1)] = ToToken(child.Value);
            return new JObject { ["event"] = eventNode.Name?.Value, ["fields"] = fields };
        }
    }
}
