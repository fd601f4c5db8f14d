/*
 * Device node manager whose CreateDevice OPC method takes four strings, and which forwards
 * websocket payloads to one device's registered websocket nodes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norlerex.Domain.OpcUa.NodeCreator;
using Norlerex.NodeProvider;
using Opc.UaFx;

namespace Norlerex.Domain.OpcUa.NodeManager.Ast12
{
    public class Ast12NodeManager : DefaultNodeManager
    {
        public override OpcMethodNode CreateDeviceMethodNode { get; protected set; }

        public Ast12NodeManager(INodeProvider nodeProvider, IOpcNodeCreator nodeCreator) : base(nodeProvider, nodeCreator)
        {
        }

        protected override IEnumerable<IOpcNode> GenerateDeviceMethodNodes(OpcFolderNode parent)
        {
            // Setting the property first means the base builds only DeleteDevice and yields this
            // create node as its own.
            CreateDeviceMethodNode =
                new OpcMethodNode(parent, "CreateDevice", new Func<string, string, string, string, bool>(CreateAst12DeviceNodeInternal));

            yield return CreateDeviceMethodNode;
            var result = base.GenerateDeviceMethodNodes(parent);
            foreach (var methodNode in result)
            {
                yield return methodNode;
            }
        }

        /// <summary>
        /// Lets callers create a device with the external create callback turned off; the OPC
        /// method path always turns it on.
        /// </summary>
        public virtual bool CreateAst12DeviceNode(string deviceName, string ipAddress, string userName, string password, bool shouldInvokeExternalCreateMethod)
        {
            return CreateDeviceNodeInternal(deviceName, shouldInvokeExternalCreateMethod, ipAddress, userName, password, deviceName);
        }

        /// <summary>
        /// Bound to the OPC method node; it passes deviceName after the three strings as an extra
        /// parameter.
        /// </summary>
        private bool CreateAst12DeviceNodeInternal(string deviceName, string ipAddress, string userName, string password)
        {
            return CreateDeviceNode(deviceName, ipAddress, userName, password, deviceName);
        }

        public void HandleWebsocketMessage(string deviceName, object payload)
        {
            // The trailing slash in the prefix keeps "press1" from matching nodes of "press10";
            // matching ignores case.
            var nodes = WebsocketNodes.Values.ToList()
                .Where(node => node.Id.Value.ToString().StartsWith($"Devices/{deviceName}/", StringComparison.InvariantCultureIgnoreCase))
                .Where(node => !node.IsChild);

            foreach (var node in nodes)
            {
                node.HandlePayload(payload, SystemContext);
            }
        }
    }
}
