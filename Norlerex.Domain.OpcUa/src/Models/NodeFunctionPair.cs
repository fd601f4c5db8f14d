/*
 * Pairs a read function with a write function, either of which may be null; both references are
 * fixed at construction.
 */
namespace Norlerex.Domain.OpcUa.Models
{
    public class NodeFunctionPair : INodeFunctionPair
    {
        public NodeFunctionPair(NodeFunction readFunction, NodeFunction writeFunction)
        {
            this.ReadFunction = readFunction;
            this.WriteFunction = writeFunction;
        }

        public NodeFunction ReadFunction { get; }

        public NodeFunction WriteFunction { get; }
    }
}
