/*
 * OPC UA node manager that owns a Devices folder, exposes CreateDevice and DeleteDevice method
 * nodes, and builds each device's subtree from the provider's nodes with a service provider made
 * for that device. CreateNodes runs first: it gives the node creator this manager, registers data
 * types and makes the folder, and device creation and custom methods depend on that folder
 * existing. Top-level websocket variable nodes are indexed by id string in WebsocketNodes, so they
 * can be found per device and dropped when a device is deleted. External callbacks report
 * creations and deletions unless a caller turns them off.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norlerex.Domain.OpcUa.NodeCreator;
using Norlerex.Domain.OpcUa.RealTimeNodes;
using Microsoft.Extensions.DependencyInjection;
using Norlerex.NodeProvider;
using Opc.UaFx;
using Opc.UaFx.Server;

namespace Norlerex.Domain.OpcUa.NodeManager
{
    public class DefaultNodeManager : OpcNodeManager, IOpcNodeManager
    {
        private readonly INodeProvider NodeProvider;
        private readonly IOpcNodeCreator NodeCreator;
        private OpcFolderNode DevicesNode;
        private const string ServerDefaultNamespace = @"http://OpcUa.example/";

        /// <summary>
        /// Exposes the base's context publicly under the same name.
        /// </summary>
        public new OpcContext SystemContext => base.SystemContext;

        public virtual bool DevicesNodeWasAlreadyCreated => DevicesNode != null;

        public Dictionary<string, WebsocketVariableNode> WebsocketNodes { get; } = new Dictionary<string, WebsocketVariableNode>();
        /// <summary>
        /// Receives the create parameters and must return a provider for that device; creation
        /// throws while it is null.
        /// </summary>
        public virtual Func<object[], IServiceProvider> RegisterServiceProviderForDevice { get; set; }

        public DefaultNodeManager(INodeProvider nodeProvider, IOpcNodeCreator nodeCreator) : base(ServerDefaultNamespace)
        {
            this.NodeProvider = nodeProvider;
            this.NodeCreator = nodeCreator;
        }

        public void AddOpcNode(IOpcNode node)
        {
            // Every node is added to the manager, but only non-child websocket variable nodes are
            // also indexed. A later node with the same id replaces the earlier one.
            AddNode(SystemContext, node);
            if (!(node is WebsocketVariableNode opcNode))
            {
                return;
            }

            if (opcNode.IsChild)
            {
                return; // don't need to save child nodes
            }

            WebsocketNodes[opcNode.Id.ValueAsString] = opcNode;
        }

        protected override IEnumerable<IOpcNode> CreateNodes(OpcNodeReferenceCollection references)
        {
            // Set before anything else, because the creator passes this manager to every folder
            // and node it builds.
            NodeCreator.NodeManager = this;

            // Runs on each enumeration, including repeats that find the folder already built.
            RegisterAllProvidedTypes();

            // On a repeat call the existing folder is linked under Objects again and only it is
            // returned; the method nodes are not yielded again.
            if (DevicesNode != null)
            {
                references?.Add(DevicesNode, OpcObjectTypes.ObjectsFolder);
                yield return DevicesNode;
                yield break;
            }

            DevicesNode = new OpcFolderNode(DefaultNamespace.GetName("Devices"));
            references?.Add(DevicesNode, OpcObjectTypes.ObjectsFolder);
            var methodNodes = GenerateDeviceMethodNodes(DevicesNode);
            foreach (var methodNode in methodNodes)
            {
                yield return methodNode;
            }

            yield return DevicesNode;
        }

        private void RegisterAllProvidedTypes()
        {
            var typesToExclude = NodeProvider.GetAllUsedTypes();

            // The provider's used types are passed as the types to build data type nodes for, with
            // no exclusions.
            var dataTypeNodes = NodeCreator.CreateDataTypeNodes(DefaultNamespace, typesToExclude);
            foreach (var node in dataTypeNodes)
            {
                AddNode(SystemContext, node);
            }
        }

        protected virtual IEnumerable<IOpcNode> GenerateDeviceMethodNodes(OpcFolderNode parent)
        {
            // Created once and then reused, so later calls, and subclasses that set the property,
            // keep their node.
            if (CreateDeviceMethodNode == null)
            {
                CreateDeviceMethodNode =
                    new OpcMethodNode(DevicesNode, "CreateDevice", new Func<string, object[], bool>(CreateDeviceNode));
            }

            if (DeleteDeviceMethodNode == null)
            {
                DeleteDeviceMethodNode =
                    new OpcMethodNode(DevicesNode, "DeleteDevice", new Func<string, bool>(DeleteDeviceNodeInternal));
            }
            yield return CreateDeviceMethodNode;
            yield return DeleteDeviceMethodNode;
        }

        public virtual Action<object[]> ExternalCreateDeviceMethod { get; set; }

        public virtual Action<string> ExternalDeleteDeviceMethod { get; set; }

        public virtual OpcMethodNode CreateDeviceMethodNode { get; protected set; }

        public virtual OpcMethodNode DeleteDeviceMethodNode { get; protected set; }

        protected bool CreateDeviceNode(string deviceNodeName, params object[] parameters)
        {
            return CreateDeviceNodeInternal(deviceNodeName, true, parameters);
        }

        protected bool CreateDeviceNodeInternal(string deviceNodeName, bool shouldInvokeExternalCreateMethod, params object[] parameters)
        {
            // Checked first, so a missing factory fails before any node is added.
            if (RegisterServiceProviderForDevice == null)
            {
                throw new MethodAccessException("Callers of DefaultNodeManager must provide RegisterServiceProviderForDevice function!");
            }
            // A name already present under Devices, in any letter case, yields false and creates
            // nothing.
            if (DevicesNode.Children(SystemContext).Any(x => x.Name.Value.Equals(deviceNodeName, StringComparison.InvariantCultureIgnoreCase)))
            {
                return false;
            }

            var deviceFolderNode = GetDeviceFolderNodeForDevice(deviceNodeName);

            var serviceProviderBuilder = new ServiceProviderBuilder(NodeProvider);
            serviceProviderBuilder.RegisterAllInterfaceTypesInServiceProvider(RegisterServiceProviderForDevice, parameters);

            var serviceProviderForThisDevice = serviceProviderBuilder.GetServiceProvider();

            // Every provider node gets its instances under this device's folder, all sharing the
            // one service provider built above.
            var nodes = NodeProvider.GetAllNodes();
            foreach (var node in nodes)
            {
                NodeCreator.CreateInstanceNodesFor(deviceFolderNode, node, serviceProviderForThisDevice);
            }

            // The callback gets the name followed by the parameters, e.g. "press1" with {"a","b"}
            // becomes {"press1","a","b"}.
            var argumentParam = new List<object> {deviceNodeName};
            argumentParam.AddRange(parameters);
            if (shouldInvokeExternalCreateMethod)
            {
                ExternalCreateDeviceMethod?.Invoke(argumentParam.ToArray());
            }

            return true;
        }

        private OpcFolderNode GetDeviceFolderNodeForDevice(string deviceNodeName)
        {
            // The folder's name comes from the default namespace, and the folder sits under
            // Devices.
            var deviceFolderNode =
                new OpcFolderNode(DevicesNode, DefaultNamespace.GetName(deviceNodeName));
            AddNode(SystemContext, deviceFolderNode);
            return deviceFolderNode;
        }

        private bool DeleteDeviceNodeInternal(string singleDeviceNodeName)
        {
            return DeleteDeviceNode(singleDeviceNodeName, true);
        }

        public virtual bool DeleteDeviceNode(string singleDeviceNodeName, bool shouldInvokeExternalDeleteDeviceMethod)
        {
            // The name must match exactly, including letter case.
            var deviceFolderNode = DevicesNode.Children(SystemContext)
                .FirstOrDefault(x => x.Name.Value.Equals(singleDeviceNodeName, StringComparison.InvariantCulture));
            if (deviceFolderNode != null)
            {
                RemoveNode(SystemContext, deviceFolderNode);
                // Index entries are dropped by id prefix, ignoring case, so all of the device's
                // websocket nodes leave the dispatch index.
                var webSocketNodesWithRootNodeInDeviceFolder = WebsocketNodes
                    .Where(x => x.Key.StartsWith("Devices/" + singleDeviceNodeName + "/",
                        StringComparison.InvariantCultureIgnoreCase)).ToList();
                // Matches are collected into a list before they are removed from the dictionary.
                foreach (var webSocketNode in webSocketNodesWithRootNodeInDeviceFolder)
                {
                    WebsocketNodes.Remove(webSocketNode.Key);
                }

                if (shouldInvokeExternalDeleteDeviceMethod)
                {
                    ExternalDeleteDeviceMethod?.Invoke(singleDeviceNodeName);
                }

                return true;
            }

            // An unknown name removes nothing and fires no callback.
            return false;
        }

        public virtual void GenerateCustomMethodNodes(IOpcNode parentNode, List<CustomMethod> methods)
        {
            foreach (var singleMethod in methods)
            {
                // A method whose name already exists among the parent's children is skipped, so
                // repeated calls add each name once.
                if (parentNode.Children(SystemContext).All(x => x.Name != singleMethod.MethodName))
                {
                    var methodNode = new OpcMethodNode(parentNode, singleMethod.MethodName, singleMethod.Action);
                    AddOpcNode(methodNode);
                }
            }
        }

        public virtual void GenerateCustomMethodNodes(List<CustomMethod> methods)
        {
            // Targets the Devices folder, which exists only after CreateNodes has run.
            GenerateCustomMethodNodes(DevicesNode, methods);
        }

        OpcNamespace IOpcNodeManager.DefaultNamespace => DefaultNamespace;
    }
}
