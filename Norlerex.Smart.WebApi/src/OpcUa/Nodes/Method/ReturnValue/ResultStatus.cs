/*
 * The two result states for method return values, named Ok and Nok.
 */
namespace Norlerex.Smart.WebApi.OpcUa.Nodes.Method.ReturnValue;

public enum ResultStatus
{
    Ok,
    Nok
}
