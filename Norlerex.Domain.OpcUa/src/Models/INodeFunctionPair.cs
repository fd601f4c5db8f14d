/*
 * Pairs a read NodeFunction with a write NodeFunction, both read-only.
 */
namespace Norlerex.Domain.OpcUa.Models
{
    public interface INodeFunctionPair
    {
        public NodeFunction ReadFunction { get; }
        public NodeFunction WriteFunction { get; }
    }
}
