/*
 * Exposes an OPC UA client as string-based operations that return model objects or JSON.
 * BrowseNode turns browse results into node trees through NodeInfoModelChildHandler and passes in
 * the current subscription keys. Subscribe and Unsubscribe keep event subscriptions in a
 * dictionary keyed "nodeId;eventTypeId". Method calls convert posted argument models into typed
 * values and return the outputs serialized with SerializerSettings. Node reads return structured
 * values as JSON and fall back to enum member names when the first read path throws.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.JsonConverters;
using Norlerex.Domain.OpcUa.Client.OpcUaClientService.Model;
using Norlerex.Domain.OpcUa.Server.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Opc.UaFx;
using Opc.UaFx.Client;

namespace Norlerex.Domain.OpcUa.Client.OpcUaClientService
{
    public sealed class OpcUaClientService : IOpcUaClientService
    {
        public IOpcUaClient OpcUaClient { get; set; }

        /// <summary>
        /// Used for every JSON result here. The custom converters handle application types, and
        /// StringEnumConverter writes enums as names and rejects integer values when reading.
        /// </summary>
        public JsonSerializerSettings SerializerSettings { get; set; } =
            new JsonSerializerSettings
            {
                Converters = new List<JsonConverter>
                {
                    new SequenceStepJsonConverter(),
                    new FieldbusSettingJsonConverter(),
                    new NetworkSettingJsonConverter(),
                    new StringEnumConverter {AllowIntegerValues = false},
                }
            };

        /// <summary>
        /// Keyed by GenerateKey; BrowseNode hands the keys to the node models so event nodes can
        /// show whether they are subscribed.
        /// </summary>
        public Dictionary<string, OpcSubscription> Subscriptions { get; }
            = new Dictionary<string, OpcSubscription>();

        public OpcUaClientService()
        {
            OpcUaClient = new DefaultOpcUaClient();
        }

        public bool IsConnected => OpcUaClient.IsConnected;

        public void StartClient(
            string serverAddress, OpcUaServerSecuritySettings securitySettings)
        {
            // Starting an already connected client is a no-op.
            if (OpcUaClient.IsConnected)
            {
                return;
            }

            OpcUaClient.StartClient(serverAddress, securitySettings);
        }

        public void StopClient()
        {
            OpcUaClient.StopClient();
        }

        public List<OpcNodeInfoModel> BrowseNode(string rootNodeId)
        {
            var node = new OpcBrowseNode(rootNodeId);
            var infos = OpcUaClient.BrowseNode(new List<OpcBrowseNode> {node});
            var list = new List<OpcNodeInfoModel>();
            foreach (var nodeInfo in infos)
            {
                var nodeInfoModel = new OpcNodeInfoModel
                {
                    NodeId = nodeInfo.NodeId.ToString(),
                    Name = nodeInfo.DisplayName,
                    Subscriptions = Subscriptions.Keys.ToArray()
                };
                // A root node whose tree ends up with no items is left out of the result.
                NodeInfoModelChildHandler.FillChildNodeInfos(nodeInfo, nodeInfoModel);

                if (nodeInfoModel.Items.Any())
                {
                    list.Add(nodeInfoModel);
                }
            }

            return list;
        }

        public void Subscribe(
            string nodeId,
            string eventTypeIdToFilter,
            OpcEventReceivedEventHandler handler)
        {
            var subscription =
                OpcUaClient.SubscribeEventWithFilter(
                    nodeId,
                    eventTypeIdToFilter,
                    handler);
            var key = GenerateKey(nodeId, eventTypeIdToFilter);
            // Subscribing the same node and event type pair a second time throws from
            // Dictionary.Add.
            Subscriptions.Add(key, subscription);
        }

        public void Unsubscribe(string nodeId, string eventTypeIdToFilter)
        {
            var key = GenerateKey(nodeId, eventTypeIdToFilter);

            // An unknown key is ignored, and Remove on a missing key simply returns false.
            if (Subscriptions.ContainsKey(key))
            {
                OpcUaClient.UnsubscribeFromEvent(Subscriptions[key]);
            }

            Subscriptions.Remove(key);
        }

        private static string GenerateKey(string nodeId, string eventTypeIdToFilter)
        {
            return $"{nodeId};{eventTypeIdToFilter}";
        }

        public object ReadMethodNode(
            string ownerNodeId,
            string methodNodeId,
            List<InputPostArgumentModel> inputArguments)
        {
            return ReadMethodNode(
                ownerNodeId,
                methodNodeId,
                inputArguments.ToArray());
        }

        public object ReadMethodNode(
            string ownerNodeId,
            string methodNodeId,
            InputPostArgumentModel[] inputArguments)
        {
            // A null or empty argument array uses the overload without arguments; both paths
            // return the method outputs as a JSON string.
            if (inputArguments != null && inputArguments.Length != 0)
            {
                var args = PrepareInputArguments(inputArguments);

                var output = OpcUaClient.CallMethod(ownerNodeId, methodNodeId, args);

                return JsonConvert.SerializeObject(
                    output,
                    Formatting.None,
                    SerializerSettings);
            }

            var returnArguments = OpcUaClient.CallMethod(ownerNodeId, methodNodeId);

            return JsonConvert.SerializeObject(
                returnArguments,
                Formatting.None,
                SerializerSettings);
        }

        /// <summary>
        /// Builds the call value for each argument in this priority order: enum value as an
        /// integer, then an explicit object, then a conversion of Value to the node's data type.
        /// </summary>
        private object[] PrepareInputArguments(
            IReadOnlyList<InputPostArgumentModel> inputArguments)
        {
            var arguments = new object[inputArguments.Count];

            for (var i = 0; i < inputArguments.Count; i++)
            {
                var inputArgument = inputArguments[i];
                if (inputArgument.IsEnum)
                {
                    // Enum arguments carry the numeric member value as text, for example "2"
                    // becomes the Int32 2.
                    arguments[i] = Convert.ToInt32(
                        inputArgument.Value,
                        CultureInfo.InvariantCulture);
                }
                else if (inputArgument.UseThisPropertyWhenYouNeedSomethingElse !=
                         null)
                {
                    arguments[i] = inputArgument.UseThisPropertyWhenYouNeedSomethingElse;
                }
                else
                {
                    var dataType = OpcUaClient.GetDataType(inputArgument.DataTypeId);
                    if (inputArgument.IsArray)
                    {
                        // Array values are JSON text parsed into an array of the element type, for
                        // example "[1,2,3]" with Int32 becomes an int array.
                        arguments[i] = JsonConvert.DeserializeObject(
                            inputArgument.Value,
                            dataType.MakeArrayType());
                    }
                    else
                    {
                        // Scalars are converted with the invariant culture, so "1.5" becomes the
                        // Double 1.5 whatever the process culture.
                        arguments[i] = Convert.ChangeType(
                            inputArgument.Value,
                            dataType,
                            CultureInfo.InvariantCulture);
                    }
                }
            }

            return arguments;
        }

        public object ReadNodeValue(string nodeId)
        {
            try
            {
                // As with a null default yields null when the value is not a structured
                // OpcDataObject, which leads to the plain-value path below.
                OpcDataObject nodeValue = OpcUaClient
                                          .ReadNodeValue(nodeId)
                                          .As<OpcDataObject>(null);
                if (nodeValue != null)
                {
                    var opcDataTypeInfo = nodeValue.GetTypeInfo();
                    if (opcDataTypeInfo.IsSystemType)
                    {
                        return nodeValue;
                    }

                    return JsonConvert.SerializeObject(
                        nodeValue,
                        Formatting.None,
                        SerializerSettings);
                }

                // The node is read a second time here, and the raw value is serialized to JSON.
                var transformedValue =
                    OpcUaClient.ReadNodeValue(nodeId).Value;

                return JsonConvert.SerializeObject(
                    transformedValue,
                    Formatting.None,
                    SerializerSettings);
            }
            catch
            {
                // After any exception the value is read again and, for enum variables, mapped to a
                // member name.
                var value = OpcUaClient.ReadNodeValue(nodeId).Value;
                return ReadEnumValueOrDefault(nodeId, value);
            }
        }

        public byte[] ReadFile(string nodeId)
        {
            return OpcUaClient.ReadFile(nodeId);
        }

        /// <summary>
        /// Browses the node; if it is a variable with an enum data type and the value parses as a
        /// long equal to a member's value, it returns that member's name. Otherwise it returns the
        /// value unchanged, for example when nothing matches.
        /// </summary>
        private object ReadEnumValueOrDefault(string nodeId, object nodeValue)
        {
            var nodeToBrowse = new OpcBrowseNode(nodeId);
            var nodeInfo = OpcUaClient.BrowseNode(new List<OpcBrowseNode> {nodeToBrowse})
                                      .FirstOrDefault();
            if (nodeInfo is OpcVariableNodeInfo variableNodeInfo &&
                variableNodeInfo.DataType.IsEnum)
            {
                var members = variableNodeInfo.DataType.GetEnumMembers();
                if (long.TryParse(nodeValue.ToString(), out var longValue))
                {
                    if (members.Any(x => x.Value.Equals(longValue)))
                    {
                        return members.FirstOrDefault(x => x.Value.Equals(longValue))
                                     ?.Name;
                    }
                }
            }

            return nodeValue;
        }
    }
}
