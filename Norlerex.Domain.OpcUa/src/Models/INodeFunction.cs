/*
 * Read-only view of a function exposed as a node: its model, method name, and OPC input and output
 * arguments, plus a settable InvokeResult.
 */
using Norlerex.NodeProvider.Models;
using Opc.UaFx;

namespace Norlerex.Domain.OpcUa.Models
{
    public interface INodeFunction
    {
        FunctionModel FunctionModel { get; }
        object InvokeResult { get; set; }
        OpcArgument[] InputsArguments { get; }
        OpcArgument[] OutputArguments { get; }
        string MethodName { get; }
    }
}
