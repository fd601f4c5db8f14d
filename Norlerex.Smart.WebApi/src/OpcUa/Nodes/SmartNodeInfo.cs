/*
 * Carries what is needed to build one OPC UA node: its parent node, name and data type, the object
 * it stands for and that object's owner, the node manager context, and optionally the reflected
 * property it came from. Only Instance can change after construction.
 */
using System.Reflection;
using Opc.UaFx;

namespace Norlerex.Smart.WebApi.OpcUa.Nodes;

public class SmartNodeInfo
{
    public SmartNodeInfo(IOpcNode parent, OpcName name, Type nodeDataType, object instance, object parentInstance, OpcContext nodeManagerContext, PropertyInfo propertyInfo = null)
    {
        Parent = parent;
        Name = name;
        NodeManagerContext = nodeManagerContext;
        NodeDataType = nodeDataType;
        Instance = instance;
        ParentInstance = parentInstance;
        PropertyInfo = propertyInfo;
    }
    
    public IOpcNode Parent { get; }
    public OpcName Name { get; }
    public OpcContext NodeManagerContext { get; }
    public Type NodeDataType { get; }
    public object Instance { get; set; }
    public object ParentInstance { get; }
    public PropertyInfo PropertyInfo { get; }
}
