using System;

namespace Norlerex.Domain.OpcUa.NodeManager
{
    /// <summary>
    /// Pairs a method name with a delegate so it can become an OPC UA method node.
    /// </summary>
    public class CustomMethod
    {
        public CustomMethod(string methodName, Delegate action)
        {
            Action = action;
            MethodName = methodName;
        }

        public Delegate Action { get; }

        // Use this to simply invoke action without knowing the concrete type or return value
        public object InvokeAction(params object[] para)
        {
            // DynamicInvoke needs the argument count and types to match the delegate, and wraps
            // any thrown exception in TargetInvocationException.
            return Action.DynamicInvoke(para);
        }

        public string MethodName { get; set; }
    }
}
