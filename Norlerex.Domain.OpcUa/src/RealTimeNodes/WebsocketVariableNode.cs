/*
 * Exposes the result of a configured operation as an OPC UA variable whose child nodes mirror the
 * fields of a .NET type. The constructor that takes a service provider builds a root node with a
 * read executor. Through CreateChildNodes and the second constructor, it recursively registers
 * child variable nodes, "[i]" element nodes for arrays and read-only file nodes for Uri fields
 * with the node manager. HandlePayload on the root runs the executor with an incoming payload and
 * stores the result. It then walks the child tree, copying each matching property value down with
 * one shared timestamp. Child nodes never execute anything themselves; they are only updated from
 * their parent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using AutoMapper.Internal;
using Norlerex.Domain.OpcUa.DynamicNodes;
using Norlerex.Domain.OpcUa.DynamicNodes.OperationExecution;
using Norlerex.Domain.OpcUa.Infrastructure;
using Norlerex.Domain.OpcUa.Infrastructure.CommonNodeFunctions;
using Norlerex.Domain.OpcUa.NodeManager;
using Norlerex.Domain.OpcUa.RealTimeNodes.FileNode;
using Norlerex.NodeProvider.Models;
using Opc.UaFx;

namespace Norlerex.Domain.OpcUa.RealTimeNodes
{
    public class WebsocketVariableNode : OpcVariableNode, IWebsocketVariableNode, IDynamicVariableNode
    {
        private readonly FunctionModel FunctionModel;
        private readonly IOpcNodeManager NodeManager;
        /// <summary>
        /// Assigned only by the root constructor, and only when a function model is present; while
        /// it is null, ShouldExecute rejects every payload.
        /// </summary>
        private IOperationExecutor OperationExecutorRead;
        /// <summary>
        /// Element count used by CreateArrayInstanceInternal when the dimensions passed to it are
        /// null.
        /// </summary>
        private const int ArrayLength = 10;

        public bool IsChild { get; }
        public Type NodeDataType { get; }
        public IOpcNode ParentNode { get; set; }

        /// <summary>
        /// Root constructor: the only one that marks the node as a non-child and creates the
        /// executor, so only nodes built this way can process payloads. Children created afterwards
        /// receive the node manager but no executor.
        /// </summary>
        public WebsocketVariableNode(IOpcNode parent, OpcName name, Type nodeDataType, FunctionModel functionModel,
            IServiceProvider serviceProvider, IOpcNodeManager nodeManager) : base(parent, name)
        {
            NodeManager = nodeManager;
            FunctionModel = functionModel;
            ParentNode = parent;
            NodeDataType = nodeDataType;
            IsChild = false;
            SetAccessLevelForNode(functionModel);
            InitValue(nodeDataType);
            SetupExecutor(serviceProvider);
            CreateChildNodes(nodeDataType, functionModel);
        }

        /// <summary>
        /// Child constructor used while building the tree. Array types also get "[i]" element nodes
        /// here, a step the root constructor does not take.
        /// </summary>
        public WebsocketVariableNode(IOpcNode parent, OpcName name, Type type, FunctionModel functionModel,
            IOpcNodeManager nodeManager) : base(parent, name)
        {
            NodeManager = nodeManager;
            ParentNode = parent;
            FunctionModel = functionModel;
            IsChild = true;
            NodeDataType = type;
            SetAccessLevelForNode(functionModel);
            InitValue(type);
            // Runs after InitValue because CreateArrayChildrenIfNeeded requires Value to already
            // be a collection.
            if (type.IsArray) CreateArrayChildrenIfNeeded();
            CreateChildNodes(type, functionModel);
        }

        /// <summary>
        /// Array types get an array of their element type whose length comes from the current
        /// ArrayDimensions or ArrayLength. Non-array standard types return early, keeping the base
        /// value and dimensions. Any other type gets an instance from its parameterless
        /// constructor.
        /// </summary>
        private void InitValue(Type type)
        {
            if (type.IsArray)
            {
                var opcArrayDimensions = ArrayDimensions;
                var arr = CreateArrayInstanceInternal(type, ref opcArrayDimensions);
                ArrayDimensions = opcArrayDimensions;
                Value = arr;
            }
            else
            {
                if (type.IsStandardType()) return;
                Value = Activator.CreateInstance(type);
            }

            // Recomputed from the value actually assigned, so the dimensions match the created
            // array or instance.
            ArrayDimensions = OpcDataTypes.GetArrayDimensions(Value);
        }

        private void SetupExecutor(IServiceProvider serviceProvider)
        {
            if (FunctionModel is not null)
                OperationExecutorRead = new OperationExecutor(FunctionModel, serviceProvider);
        }

        /// <summary>
        /// Makes array element nodes and nodes of WebsocketGet functions read-only; every other
        /// node keeps the base class access level.
        /// </summary>
        private void SetAccessLevelForNode(FunctionModel functionModel)
        {
            var isArraynode = Name.IsArrayItem();
            if (isArraynode || functionModel.FunctionType == FunctionType.WebsocketGet)
            {
                AccessLevel = OpcAccessLevel.CurrentRead;
                UserAccessLevel = OpcAccessLevel.CurrentRead;
            }
        }

        /// <summary>
        /// decimal is registered as double, matching the conversion done in UpdateVariableNodes.
        /// Arrays, enums and standard types are leaves, so recursion stops for them after
        /// DataTypeId is set.
        /// </summary>
        private void CreateChildNodes(Type type, FunctionModel functionModel)
        {
            var correctedType = type;
            if (type == typeof(decimal)) correctedType = typeof(double);

            var opcDataTypeInfo = OpcDataTypeInfoHelper.GetOpcDataTypeInfoOf(correctedType);
            DataTypeId = OpcDataTypeInfoHelper.GetTypeId(correctedType);
            if (correctedType.IsArray || correctedType.IsEnum || correctedType.IsStandardType()) return;
            // Each field becomes one child: arrays a node named with an ".Array" suffix, Uri
            // fields a read-only file node, anything else a nested variable node that expands its
            // own fields. For example a field Items of type int[] yields a child "Items.Array";
            // the update methods pass names through RemoveArraySuffix before looking up the parent
            // property.
            foreach (var fieldInfo in opcDataTypeInfo.GetFields())
            {
                if (fieldInfo.FieldType.UnderlyingType.IsArray)
                {
                    var arrayType = fieldInfo.FieldType.UnderlyingType.GetCorrectType();
                    var name = fieldInfo.Name + ".Array";
                    var opcVariableNode = new WebsocketVariableNode(this, name, arrayType, functionModel, NodeManager);
                    NodeManager.AddOpcNode(opcVariableNode);
                }
                else if (fieldInfo.FieldType.UnderlyingType == typeof(Uri))
                {
                    var fileInfo = new DynamicFileInfoWebsocket();
                    var node = new OpcFileNode(this, fieldInfo.Name, fileInfo) {CanUserWrite = false, CanWrite = false};
                    NodeManager.AddOpcNode(node);
                }

                else
                {
                    var opcVariableNode = new WebsocketVariableNode(this, fieldInfo.Name,
                        fieldInfo.FieldType.UnderlyingType, functionModel, NodeManager);
                    NodeManager.AddOpcNode(opcVariableNode);
                }
            }
        }

        private void CreateArrayChildrenIfNeeded()
        {
            // Skips non-arrays, nodes that already have children and nodes whose value is not a
            // collection (for instance when InitValue produced null), so a repeated call adds no
            // duplicate elements.
            if (!NodeDataType.IsArray || Children(NodeManager.SystemContext).Any() ||
                Value is not ICollection) return;
            var type = NodeDataType.GetCorrectTypeWithoutArrayInformation();
            var length = ArrayNodeCreation.GetDimensionFromAttributeOrDefault(type, this);
            ArrayDimensions = OpcDataTypes.GetArrayDimensions(length);

            // One element node per slot, named "[0]" through "[length-1]" and typed with the
            // element type; ApplyChanges then publishes the new structure once after all are
            // added.
            for (var i = 0; i < length; i++)
            {
                string newName = $"[{i}]";
                var opcVariableNode = new WebsocketVariableNode(this, newName, type, FunctionModel, NodeManager);
                NodeManager.AddOpcNode(opcVariableNode);
            }

            ApplyChanges(NodeManager.SystemContext);
        }

        /// <summary>
        /// Only the root acts. One UTC timestamp is taken, so the root and every child updated from
        /// this payload carry the same time.
        /// </summary>
        public void HandlePayload(object payload, OpcContext context)
        {
            if (!ShouldExecute(payload)) return;

            DateTime currentDateTime = DateTime.UtcNow;

            var result = UpdateRootValue(payload, context, currentDateTime);
            UpdateChildValues(this, result, context, currentDateTime);
        }

        private dynamic UpdateRootValue(object payload, OpcContext context, DateTime currentDateTime)
        {
            // Execute must run before InvokeResult is read, with the payload as its single
            // argument. A null result is still stored and marked Good, replacing the previous
            // value.
            OperationExecutorRead.Execute(new[] {payload});
            var result = OperationExecutorRead.InvokeResult;
            if (result != null)
            {
                SetEmptyArraysNull(result);
            }

            Value = result;
            Status.Update(OpcStatusCode.Good);
            Timestamp = currentDateTime;
            ApplyChanges(context);
            return result;
        }

        /// <summary>
        ///     Goes through each property in the result and tries to set collections to null, to make clear that there are no
        ///     values available
        /// </summary>
        /// <param name="result">Deserialized Object from Api Response</param>
        private static void SetEmptyArraysNull(dynamic result)
        {
            if ((object)result == null) return;
            var dataSet = result.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);
            foreach (PropertyInfo data in dataSet)
            {
                // Only properties whose value is an ICollection with zero elements are cleared;
                // other enumerables, such as strings or lazily evaluated sequences, are left as
                // they are. Non-standard properties are searched recursively, and a null nested
                // value stops at the null check.
                if (data.PropertyType.ImplementsGenericInterface(typeof(IEnumerable<>)))
                {
                    var enumerable = data.GetValue(result) as ICollection;
                    if (enumerable != null)
                    {
                        if (enumerable.Count == 0)
                        {
                            data.SetValue(result, null);
                        }
                    }
                }
                else if (!data.PropertyType.IsStandardType())
                {
                    SetEmptyArraysNull(data.GetValue(result));
                }
            }
        }

        /// <summary>
        /// The payload type must equal the first input argument's DataType exactly, so a subclass
        /// of that type is rejected. Calls on child nodes, on functions without input arguments and
        /// on nodes without an executor are rejected as well.
        /// </summary>
        private bool ShouldExecute(object payload)
        {
            if (IsChild) return false;
            var firstInputArgument = FunctionModel.InputArguments.FirstOrDefault();
            if (firstInputArgument is null) return false;
            if (OperationExecutorRead is null) return false;
            var payloadType = payload.GetType();
            return payloadType == firstInputArgument.DataType;
        }

        private void UpdateChildValues(WebsocketVariableNode node, object result, OpcContext context,
            DateTime timestamp)
        {
            // Children are copied to a list once and shared by both passes; variable nodes are
            // updated before file nodes.
            var children = node.Children(NodeManager.SystemContext).ToList();
            UpdateVariableNodes(node, result, context, timestamp, children);
            UpdateFileNodes(node, result, context, children);
        }

        private void UpdateFileNodes(IDynamicVariableNode node, object result, OpcContext context,
            IEnumerable<IOpcNode> children)
        {
            // Exact type match, so subclasses of OpcFileNode are skipped. The parent property
            // value is cast to Uri and becomes the file's ApiUri.
            foreach (var child in children.Where(x => x.GetType() == typeof(OpcFileNode)).Select(x => (OpcFileNode) x))
            {
                var apiUri =
                    ValueProviderFromParentNode.GetValueFromParentProperty(node, result, child.Name.Value.RemoveArraySuffix());
                ((DynamicFileInfoWebsocket)child.File).ApiUri = (Uri)apiUri;
                child.ApplyChanges(context);
            }
        }

        private void UpdateVariableNodes(IDynamicVariableNode node, object result, OpcContext context,
            DateTime timestamp, IEnumerable<IOpcNode> children)
        {
            foreach (var child in children
                .Where(x => x.GetType() == typeof(WebsocketVariableNode))
                .Select(x => (WebsocketVariableNode) x))
            {
                // A null property value leaves the child's previous value, status and timestamp
                // untouched, and its descendants are not visited.
                object value = ValueProviderFromParentNode
                    .GetValueFromParentProperty(node, result, child.Name.Value.RemoveArraySuffix());
                if (value is null) continue;

                if (value is decimal)
                {
                    // Special Case: Opc doesnt support 128bit floating point. [double] is used instead, but conversion is needed.
                    child.Value = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                    child.ArrayDimensions = OpcDataTypes.GetArrayDimensions(child.Value);
                }

                // Strings are excluded because they implement IEnumerable<char> but are published
                // as scalars. Example: a List<int> with 3 items becomes int[3], and the child's
                // ArrayDimensions then describe 3 elements.
                if (value is not string && value.GetType().ImplementsGenericInterface(typeof(IEnumerable<>)))
                {
                    // Enumerable.ToArray is bound at run time with the element type inferred, so any
                    // generic sequence becomes an array.
                    value = Enumerable.ToArray((dynamic)value);
                    
                    if (value is ICollection arr)
                    {
                        var arrayDimensions = new OpcArrayDimensions(new[] {(uint) arr.Count});
                        // A non-empty array is copied into a new array whose length comes from
                        // arrayDimensions, which holds the source count. An empty array is
                        // returned unchanged.
                        value = CreateArrayInstance(value, ref arrayDimensions);
                        child.ArrayDimensions = arrayDimensions;
                        SetEmptyArraysNull(value);
                    }
                }

                child.Value = value;

                child.Status.Update(OpcStatusCode.Good);
                child.Timestamp = timestamp;
                child.ApplyChanges(context);

                // Recurses with the value just stored, so "[i]" element children and nested
                // structure fields read their values from it.
                UpdateChildValues(child, child.Value, context, timestamp);
            }
        }

        private static dynamic CreateArrayInstance(dynamic value, ref OpcArrayDimensions childArrayDimensions)
        {
            // Values that are not arrays are returned unchanged as well.
            if (!value.GetType().IsArray || value.Length == 0)
            {
                return value;
            }

            var arr = CreateArrayInstanceInternal(value.GetType(), ref childArrayDimensions);
            Array.Copy(value, arr, value.Length);
            return arr;
        }


        /// <summary>
        /// Returns null when the type has no element type. The ref dimensions are replaced with
        /// those of the new array, so the caller sees the real length. For non-standard element
        /// types every slot holds one shared default instance; CreateArrayInstance overwrites all
        /// slots through Array.Copy.
        /// </summary>
        private static dynamic CreateArrayInstanceInternal(Type type, ref OpcArrayDimensions opcArrayDimensions)
        {
            var innerType = type.GetElementType();
            if (innerType == null)
            {
                return null;
            }

            // Example: null dimensions give ArrayLength, so the array has 10 elements.
            var length = opcArrayDimensions?.Length ?? ArrayLength;
            var arr = Array.CreateInstance(innerType, length);
            opcArrayDimensions = OpcDataTypes.GetArrayDimensions(arr);
            if (innerType.IsStandardType())
            {
                return arr;
            }

            var instance = Activator.CreateInstance(innerType);
            Array.Fill((object[])arr, instance);
            return arr;
        }
    }
}
