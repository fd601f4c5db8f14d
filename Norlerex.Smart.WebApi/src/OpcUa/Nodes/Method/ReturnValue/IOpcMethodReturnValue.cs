/*
 * Return value of an OPC method: a success flag and result details, both settable.
 */
namespace Norlerex.Smart.WebApi.OpcUa.Nodes.Method.ReturnValue;

public interface IOpcMethodReturnValue
{
    bool IsOk { get; set; }
    ResultDetails ResultDetails { get; set; }
}
