/*
 * An OPC node whose value can be refreshed from a context; IsAutoUpdateRequired reports whether it
 * needs automatic updates.
 */
using Opc.UaFx;

namespace Norlerex.Smart.WebApi.OpcUa.Nodes.Variable;

public interface ISmartVariableNode : IOpcNode
{
    public bool IsAutoUpdateRequired { get; }
    void UpdateValue(OpcContext context);
}
