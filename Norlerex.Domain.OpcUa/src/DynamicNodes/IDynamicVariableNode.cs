/*
 * Contract for a variable node mirroring Opc.UaFx node members: id, name, namespace, parent,
 * access level, data type and value. ReadVariableValue yields the value for a given read context.
 */
using System;
using Opc.UaFx;

namespace Norlerex.Domain.OpcUa.DynamicNodes
{
    public interface IDynamicVariableNode
    {
        public bool            IsChild      { get; }
        public Type            NodeDataType { get; }
        public OpcAccessLevel  AccessLevel  { get; set; }
        public OpcDataType     DataType     { get; set; }
        public object          Value        { get; set; }
        public IOpcNode        Parent       { get; }
        public OpcNodeId       Id           { get; }
        public OpcName         Name         { get; set; }
        public OpcNamespace    Namespace    { get; }
        public OpcVariableValue<object> ReadVariableValue(OpcReadVariableValueContext context);
    }
}
