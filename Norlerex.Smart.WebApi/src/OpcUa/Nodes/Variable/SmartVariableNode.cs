/*
 * Exposes an object graph as a tree of OPC UA variable nodes, with one node per object and one per
 * non-indexer property, built recursively. Each node reads its value live, either through a
 * PropertyInfo on the parent object or from its own stored instance, and writes back the same way.
 * The constructor sets the value and access levels first, then attaches the method and event
 * handlers, and only then creates child nodes that share the same handlers.
 */
using Norlerex.Domain.OpcUa.DynamicNodes;
using Norlerex.Domain.OpcUa.Infrastructure;
using Norlerex.Smart.WebApi.OpcUa.Infrastructure.Events;
using Norlerex.Smart.WebApi.OpcUa.Infrastructure.NodeStructure;
using Norlerex.Smart.WebApi.OpcUa.Nodes.Event;
using Norlerex.Smart.WebApi.OpcUa.Nodes.Method;
using Opc.UaFx;
using System.Reflection;

namespace Norlerex.Smart.WebApi.OpcUa.Nodes.Variable;

public class SmartVariableNode : OpcVariableNode, ISmartVariableNode
{
    private readonly SmartNodeInfo NodeInfo;
    private readonly ISmartNodeMethodHandler MethodHandler;
    private readonly ISmartEventHandler EventHandler;

    public bool IsAutoUpdateRequired { get; private set; }

    public SmartVariableNode(SmartNodeInfo nodeInfo, ISmartNodeMethodHandler methodHandler, ISmartEventHandler eventHandler) : base(nodeInfo.Parent, nodeInfo.Name)
    {
        EventHandler = eventHandler;
        MethodHandler = methodHandler;
        NodeInfo = nodeInfo;
        InitValue();
        methodHandler.HandleMethods(this, nodeInfo.Instance);
        eventHandler.HandleEvents(this, nodeInfo);
        CreateChildNodes();
    }

    private void CreateChildNodes()
    {
        DataTypeId = OpcDataTypeInfoHelper.GetTypeId(NodeInfo.NodeDataType);
        // Only complex types get children; arrays, enums and standard types are leaves.
        if (!NodeInfo.NodeDataType.IsArray && !NodeInfo.NodeDataType.IsEnum && !NodeInfo.NodeDataType.IsStandardType())
        {
            // Indexers are skipped, as is any property whose name matches a property of
            // IOpcCategory.
            var properties = NodeInfo.NodeDataType.GetProperties().Where(x => x.GetIndexParameters().Length == 0 && !typeof(IOpcCategory).GetProperties().Any(y => y.Name == x.Name));
            foreach (var property in properties)
            {
                // The child's instance is a snapshot taken when the tree is built. Later reads go
                // live through the property on this node's instance, which is passed as the
                // child's parent instance.
                var instance = NodeInfo.Instance == null ? null : property.GetValue(NodeInfo.Instance);
                var correctType = property.PropertyType.GetCorrectType();
                var nodeInfo = new SmartNodeInfo(this, property.Name, correctType, instance, NodeInfo.Instance, NodeInfo.NodeManagerContext, property);
                // The child attaches under this node through the parent given to the base
                // constructor.
                var childVariable = new SmartVariableNode(nodeInfo, MethodHandler, EventHandler);
            }
        }
    }

    /// <summary>
    /// Refreshes the value from the source object, then ApplyChanges publishes it with the given
    /// context.
    /// </summary>
    public void UpdateValue(OpcContext context)
    {
        SetNodeValue();
        ApplyChanges(context);
    }

    /// <summary>
    /// Every client read fetches the value again from the source object and resets the status to
    /// Good.
    /// </summary>
    protected override OpcVariableValue<object> ReadVariableValueCore(OpcReadVariableValueContext context, OpcVariableValue<object> value)
    {
        SetNodeValue();
        return new OpcVariableValue<object>(Value);
    }

    protected override OpcVariableValue<object> WriteVariableValueCore(OpcWriteVariableValueContext context, OpcVariableValue<object> value)
    {
        // Without write access the node is marked Bad and the source is left untouched. The
        // incoming value is returned either way.
        if (!AccessLevel.HasFlag(OpcAccessLevel.CurrentWrite))
        {
            Status.Update(OpcStatusCode.Bad);
            Timestamp = DateTime.Now;
            return value;
        }

        try
        {
            // Property-backed nodes write into the parent object, and root nodes replace their
            // stored instance. A setter that throws, for example on a type mismatch, marks the
            // node Bad and leaves Value unchanged.
            if (NodeInfo.PropertyInfo != null && NodeInfo.ParentInstance != null)
            {
                NodeInfo.PropertyInfo.SetValue(NodeInfo.ParentInstance, value.Value);
            }
            else
            {
                NodeInfo.Instance = value.Value;
            }

            Value = value.Value;
        }
        catch (Exception)
        {
            Status.Update(OpcStatusCode.Bad);
            Timestamp = DateTime.Now;
        }

        return value;
    }

    private void InitValue()
    {
        SetNodeInformation();
        ArrayDimensions = OpcDataTypes.GetArrayDimensions(Value);
        SetAutoUpdate();
    }

    private void SetAutoUpdate()
    {
        // Root nodes have no property, so they never auto-update. Property nodes auto-update when
        // marked with OpcAutoUpdateAttribute.
        if (NodeInfo.PropertyInfo == null)
        {
            return;
        }

        var opcAutoUpdateAttribute = NodeInfo.PropertyInfo.GetCustomAttributes<OpcAutoUpdateAttribute>().FirstOrDefault();
        IsAutoUpdateRequired = opcAutoUpdateAttribute != null;
    }

    private void SetNodeValue()
    {
        if (NodeInfo.PropertyInfo != null && NodeInfo.ParentInstance != null)
        {
            Value = NodeInfo.PropertyInfo.GetValue(NodeInfo.ParentInstance);
        }
        else
        {
            Value = NodeInfo.Instance;
        }

        Timestamp = DateTime.Now;
        Status.Update(OpcStatusCode.Good);
    }

    private void SetNodeInformation()
    {
        if (NodeInfo.PropertyInfo != null && NodeInfo.ParentInstance != null)
        {
            Value = NodeInfo.PropertyInfo.GetValue(NodeInfo.ParentInstance);
            // The node is read-only when the property has no public setter, because GetSetMethod()
            // without arguments ignores non-public setters. Root nodes keep the base class
            // defaults.
            AccessLevel = NodeInfo.PropertyInfo.GetSetMethod() == null ? OpcAccessLevel.CurrentRead : OpcAccessLevel.CurrentReadOrWrite;
            UserAccessLevel = NodeInfo.PropertyInfo.GetSetMethod() == null ? OpcAccessLevel.CurrentRead : OpcAccessLevel.CurrentReadOrWrite;
        }
        else
        {
            Value = NodeInfo.Instance;
        }
    }
}
