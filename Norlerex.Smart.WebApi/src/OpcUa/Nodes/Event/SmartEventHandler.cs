/*
 * Mirrors each public event of a node's backing object into the OPC UA tree. For each event whose
 * handler type has a generic argument, it builds a SmartEventNode of that argument type under the
 * parent and registers it as a notifier. It then subscribes the node's public SetResult method to
 * the event, so raised values reach the node.
 */
using Opc.UaFx;
using System.Reflection;

namespace Norlerex.Smart.WebApi.OpcUa.Nodes.Event
{
    public class SmartEventHandler : ISmartEventHandler
    {
        public void HandleEvents(IOpcNode parent, SmartNodeInfo nodeInfo)
        {
            if(nodeInfo.Instance is null) return;

            EventInfo[] events = nodeInfo.Instance.GetType().GetEvents();
            foreach (EventInfo eventInfo in events)
            {
                // Only the first generic argument is used, so EventHandler<T> yields T.
                // Non-generic handler types, such as plain EventHandler, have none and are
                // skipped.
                Type typeOfArg = eventInfo.EventHandlerType.GetGenericArguments().FirstOrDefault();
                if (typeOfArg is null) continue;

                var genericType = typeof(SmartEventNode<>);
                var constructed = genericType.MakeGenericType(typeOfArg);

                var eventNode = (IOpcNode)Activator.CreateInstance(constructed
                    , parent, eventInfo.Name, nodeInfo.NodeManagerContext);
                parent.AddNotifier(nodeInfo.NodeManagerContext, eventNode);
                var method = eventNode.GetType().GetMethod("SetResult", BindingFlags.Instance | BindingFlags.Public);
                var delegateHandle = Delegate.CreateDelegate(eventInfo.EventHandlerType, eventNode, method);
                eventInfo.AddEventHandler(nodeInfo.Instance, delegateHandle);
            }
        }
    }
}
