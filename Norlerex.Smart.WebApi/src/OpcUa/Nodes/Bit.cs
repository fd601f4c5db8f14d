namespace Norlerex.Smart.WebApi.OpcUa.Nodes;

/// <summary>
/// One bit of a value; SmartNodeManager creates no data type node for it and does not walk it.
/// </summary>
public struct Bit
{
    public bool Value { get; set; }
}
