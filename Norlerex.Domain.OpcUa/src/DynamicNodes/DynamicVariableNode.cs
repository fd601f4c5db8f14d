/*
 * Presents an object returned by a configured read function as a tree of OPC UA variable nodes and
 * sends client writes back through a configured write function. The root constructor builds the
 * whole tree at once, because each node's constructor creates its own children from the fields of
 * its data type. The recursion stops at standard types and enums, and array elements become "[i]"
 * children. Only the root holds the function pair and the operation executors. A read of the root
 * calls the read function at most once per three seconds, while a read of a child takes its part
 * of the parent's value. A child write fetches the root value fresh, changes one property in it
 * and writes the whole object back through the root.
 */
using Norlerex.Domain.OpcUa.DynamicNodes.OperationExecution;
using Norlerex.Domain.OpcUa.Infrastructure;
using Norlerex.Domain.OpcUa.Infrastructure.CommonNodeFunctions;
using Norlerex.Domain.OpcUa.Models;
using AutoMapper.Internal;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Norlerex.Domain.OpcUa.DynamicNodes.FileNode;
using Opc.UaFx;
using Trace = System.Diagnostics.Trace;

namespace Norlerex.Domain.OpcUa.DynamicNodes
{
    /// <summary>
    /// Root nodes run the functions, and child nodes only mirror or patch parts of the root's
    /// value, so most behaviour branches on IsChild.
    /// </summary>
    public class DynamicVariableNode : OpcVariableNode, IDynamicVariableNode
    {
        /// <summary>
        /// Set only by the root constructor and null on child nodes, which reach the functions
        /// through the root found by GetOperationExecutorAndPathToParentNode.
        /// </summary>
        private readonly INodeFunctionPair NodeFunctionPair;
        /// <summary>
        /// Shared by every node of one tree and passed to each child, since Children and
        /// ApplyChanges need it.
        /// </summary>
        private readonly OpcContext NodeManagerContext;
        /// <summary>
        /// Resolved only in the root constructor, so it stays null on child nodes; it is used when
        /// JSON text is deserialised during writes.
        /// </summary>
        private readonly JsonSerializerSettings JsonSerializerSettings;

        /// <summary>
        /// Root node constructor
        /// </summary>
        public DynamicVariableNode(IOpcNode parent, OpcName name, Type nodeDataType, INodeFunctionPair nodeFunctionPair, IServiceProvider serviceProvider, OpcContext opcNodeManagerContext) : base(parent, name)
        {
            this.NodeDataType = nodeDataType;
            this.NodeFunctionPair = nodeFunctionPair;
            this.NodeManagerContext = opcNodeManagerContext;
            this.IsChild = false;
            // GetRequiredService throws when no JsonSerializerSettings is registered, so the
            // container must provide one before a root can be built.
            this.JsonSerializerSettings = serviceProvider.GetRequiredService<JsonSerializerSettings>();
            // The same function pair is later handed to every field child, so a root with only a
            // read model makes its whole subtree read-only.
            SetAccessLevelForNode(nodeFunctionPair);
            InitValue(nodeDataType);
            // Executors are created only here, so only roots can call the read and write
            // functions.
            SetupExecutor(serviceProvider);

            if (nodeDataType.IsArray)
            {
                // Element children named "[0]", "[1]" and so on are created here because
                // CreateChildNodes returns early for array types.
                this.CreateArrayChildrenIfNeeded();
            }
            // Besides creating field children, this sets DataTypeId; each child constructor calls
            // it again, which builds the full subtree.
            CreateChildNodes(nodeDataType, this.NodeFunctionPair);
        }

        /// <summary>
        /// Children constructor
        /// </summary>
        public DynamicVariableNode(IOpcNode parent, OpcName name, Type type, INodeFunctionPair nodeFunctionPair, OpcContext opcNodeManagerContext) : base(parent, name)
        {
            // A child stores only the context and keeps no function pair, JSON settings or
            // executors.
            this.NodeManagerContext = opcNodeManagerContext;
            this.IsChild = true;
            this.NodeDataType = type;
            // The pair is either the root's, passed down by CreateChildNodes, or null for array
            // items.
            SetAccessLevelForNode(nodeFunctionPair);
            InitValue(type);
            if (type.IsArray)
            {
                this.CreateArrayChildrenIfNeeded();
            }
            CreateChildNodes(type, nodeFunctionPair);
        }

        public bool IsChild { get; }
        public Type NodeDataType { get; }
        public IOperationExecutor OperationExecutorRead { get; set; }
        public IOperationExecutor OperationExecutorWrite { get; set; }

        private void InitValue(Type type)
        {
            if (type.IsArray)
            {
                Type elementType = type.GetElementType();
                // When ArrayDimensions is null, ten elements are allocated; otherwise the length
                // of the dimensions array is the size.
                long size = this.ArrayDimensions?.Length ?? 10;
                Array array = Array.CreateInstance(elementType, size);
                if (!elementType.IsStandardType())
                {
                    // A single instance from Activator.CreateInstance fills every slot, so all
                    // slots start out referring to the same object.
                    Array.Fill((object[])array, Activator.CreateInstance(elementType));
                }
                this.Value = array;
            }
            else
            {
                if (type.IsStandardType())
                {
                    // A standard non-array type keeps the base default Value and leaves
                    // ArrayDimensions untouched.
                    return;
                }
                this.Value = Activator.CreateInstance(type);
            }

            // Dimensions are recomputed from the value just built, so an array node starts with
            // dimensions matching its allocated length.
            this.ArrayDimensions = OpcDataTypes.GetArrayDimensions(this.Value);
        }

        private void SetupExecutor(IServiceProvider serviceProvider)
        {
            // A side without a function model keeps a null executor, and CallWriteApiFunction then
            // skips that side.
            if (this.NodeFunctionPair.ReadFunction?.FunctionModel != null)
            {
                this.OperationExecutorRead = new OperationExecutor(this.NodeFunctionPair.ReadFunction.FunctionModel, serviceProvider);
            }

            if (this.NodeFunctionPair.WriteFunction?.FunctionModel != null)
            {
                this.OperationExecutorWrite = new OperationExecutor(this.NodeFunctionPair.WriteFunction.FunctionModel, serviceProvider);
            }
        }

        private void CreateChildNodes(Type type, INodeFunctionPair nodeFunctionPair)
        {
            // DataTypeId is set for every node, including those that return early below.
            var nodeTypeInfo = OpcDataTypeInfoHelper.GetOpcDataTypeInfoOf(type);
            this.DataTypeId = OpcDataTypeInfoHelper.GetTypeId(type);

            if (type.IsArray || type.IsEnum || type.IsStandardType())
            {
                return;
            }

            // One child node is created per field of the type info; the constructor attaches each
            // one to this parent, so the new objects need no variable.
            var childNodes = nodeTypeInfo.GetFields();
            foreach (var child in childNodes)
            {
                var propertyName = child.Name;
                // Array fields get a child named "<field>.Array", and GetChildForProperty and
                // SetNonArrayValue rely on this suffix.
                if (child.FieldType.UnderlyingType.IsArray)
                {
                    Type arrayType = child.FieldType.UnderlyingType.GetCorrectType();
                    var arrayNodeName = $"{child.Name}.Array";

                    new DynamicVariableNode(this, arrayNodeName, arrayType, nodeFunctionPair, this.NodeManagerContext);
                }
                else if (child.FieldType.UnderlyingType == typeof(System.Uri))
                {
                    // The file info is built from the root's read executor and read function, the
                    // path below the root, and an index taken from this node's name.
                    var childIndex = this.Name.Value.GetChildIndexFromName();
                    DynamicVariableNode rootNode = this.GetOperationExecutorAndPathToParentNode(out string pathToParent);
                    var fileNodeInfo = new DynamicFileInfo(pathToParent, child.Name, childIndex, rootNode.OperationExecutorRead, rootNode.NodeFunctionPair.ReadFunction);
                    // A read-only "<field>.File" node sits beside a string variable node for the
                    // Uri text, which SetValueOfPropertyNode fills by calling ToString.
                    var fileNode = new OpcFileNode(this, $"{child.Name}.File", fileNodeInfo);
                    fileNode.CanUserWrite = false;
                    fileNode.CanWrite = false;
                    new DynamicVariableNode(this, child.Name, typeof(string), nodeFunctionPair, this.NodeManagerContext);
                }
                else
                {
                    new DynamicVariableNode(this, propertyName, child.FieldType.UnderlyingType, nodeFunctionPair, this.NodeManagerContext);
                }
            }
        }

        private DynamicVariableNode GetOperationExecutorAndPathToParentNode(out string pathToParent)
        {
            pathToParent = string.Empty;
            // A node whose parent is not a dynamic node is itself the root, and its path is empty.
            if (!(this.Parent is DynamicVariableNode))
            {
                return this;
            }

            DynamicVariableNode currentNode = (DynamicVariableNode)this.Parent;
            // The loop walks up through child nodes, prepending each name, until it reaches the
            // first non-child. For Root → A → B → this it visits B and then A, giving "A/B";
            // neither this node's name nor the root's is included.
            while (currentNode.IsChild)
            {
                if (!string.IsNullOrEmpty(pathToParent))
                {
                    pathToParent = currentNode.Name.Value + "/" + pathToParent;
                }
                else
                {
                    pathToParent = currentNode.Name.Value;
                }

                currentNode = (DynamicVariableNode)currentNode.Parent;
            }

            return currentNode;
        }

        private void SetAccessLevelForNode(INodeFunctionPair nodeFunctionPair)
        {
            bool isArrayItemNode = this.Name.IsArrayItem();

            // The node becomes read-only if it is an array item, or if it has a read model but no
            // write model, since && binds before ||. In any other case the access level is left
            // unchanged.
            if (isArrayItemNode || nodeFunctionPair?.WriteFunction?.FunctionModel == null && nodeFunctionPair?.ReadFunction?.FunctionModel != null)
            {
                this.AccessLevel = OpcAccessLevel.CurrentRead;
                this.UserAccessLevel = OpcAccessLevel.CurrentRead;
            }
        }

        private void CreateArrayChildrenIfNeeded()
        {
            // The method returns when children already exist, so a second call adds no duplicate
            // "[i]" nodes.
            if (!this.NodeDataType.IsArray || this.Children(this.NodeManagerContext).Any())
            {
                return;
            }

            Type arrayType = this.NodeDataType.GetCorrectTypeWithoutArrayInformation();
            // The element count comes from an attribute or a default; a count of 3 gives the
            // children "[0]", "[1]" and "[2]".
            var dimensions = arrayType.GetDimensionFromAttributeOrDefault(this);
            for (int i = 0; i < dimensions; i++)
            {
                var opcArrayName = $"[{i}]";
                // Items get a null function pair, and their names make them read-only in
                // SetAccessLevelForNode.
                new DynamicVariableNode(this, opcArrayName, arrayType, null, this.NodeManagerContext);
            }
            // The new child nodes are committed with ApplyChanges on the shared context.
            this.ApplyChanges(this.NodeManagerContext);
        }

        /// <summary>
        /// This flag is set on the parent while one of its children is read and reset at the end of
        /// HandleReadChild; this class only assigns it.
        /// </summary>
        protected bool CallFromChild { get; set; }
        /// <summary>
        /// Holds the last result of the read function between reads, so the three-second cache can
        /// serve it again.
        /// </summary>
        protected object ApiValue { get; private set; }


        protected override OpcVariableValue<object> ReadVariableValueCore(OpcReadVariableValueContext context, OpcVariableValue<object> value)
        {
            try
            {
                // Child reads flag the parent and take their part of its value. Root reads block
                // on the async call because this override is synchronous.
                if (this.IsChild)
                {
                    ((DynamicVariableNode)this.Parent).CallFromChild = true;
                    return this.HandleReadChild(context, value);
                }
                return this.HandleReadRoot(value).GetAwaiter().GetResult();
            }
            catch (Exception)
            {
                // Any failure marks the node Bad with a fresh timestamp and returns the incoming
                // value unchanged.
                this.Status.Update(OpcStatusCode.Bad);
                this.Timestamp = DateTime.Now;
                this.ApplyChanges(this.NodeManagerContext);
            }

            return value;
        }


        private async Task<OpcVariableValue<object>> HandleReadRoot(OpcVariableValue<object> value)
        {
            var currentTimestamp = DateTime.Now;

            //Cache old values for 3sec
            if (value.Timestamp.HasValue)
            {
                // Freshness is judged by the incoming value's timestamp. With a timestamp of
                // 10:00:00, a read at 10:00:02 reuses ApiValue and a read at 10:00:04 calls the
                // function again; exactly three seconds still reuses it because the test is
                // strictly greater.
                var increaseValueTime = value.Timestamp.Value.AddSeconds(3);
                if (currentTimestamp > increaseValueTime)
                {
                    Trace.WriteLine("--> Calling APIFunction from: " + this.Name.Value + string.Format("- {0:T}", currentTimestamp));
                    this.ApiValue = await this.CallReadApiFunction();
                }
                else
                {
                    Trace.WriteLine("--> Using old value APIFunction for: " + this.Name.Value + string.Format("- {0:T}", currentTimestamp));
                }
            }
            else
            {
                // A value without a timestamp always triggers a call of the read function.
                Trace.WriteLine("--> Calling APIFunction from: " + this.Name.Value + string.Format("- {0:T} for {1}", currentTimestamp, this.NodeFunctionPair.ReadFunction.OutputArguments.FirstOrDefault()?.Name));
                this.ApiValue = await this.CallReadApiFunction();

            }

            // Collections go through SetArrayValue so that ArrayDimensions follow the new length;
            // any other result replaces Value directly.
            if (this.ApiValue is System.Collections.ICollection)
            {
                this.SetArrayValue(this.ApiValue);
            }
            else
            {
                this.Value = this.ApiValue;
            }

            // The new elements are pushed into the "[i]" children so that their own values match
            // the root.
            UpdateArrayChildValues();

            this.Timestamp = DateTime.Now;
            this.Status.Update(OpcStatusCode.Good);

            return new OpcVariableValue<object>(this.Value);
        }

        private void UpdateArrayChildValues()
        {
            // Only array-typed nodes that have a value have element children to update.
            if (!this.NodeDataType.IsArray || this.Value is null)
            {
                return;
            }

            var children = this.Children(this.NodeManagerContext);
            if (!(this.Value is System.Collections.IEnumerable valueAsCollection))
            {
                return;
            }

            var valueAsCollectionList = valueAsCollection.Cast<object>().ToList();

            foreach (IOpcNode child in children)
            {
                var indexFromChildName = child.Name.GetChildIndexFromName();

                // The method returns at the first child whose index is past the end of the list,
                // so any children after it in enumeration order keep their previous values.
                if (valueAsCollectionList.Count <= indexFromChildName)
                {
                    return;
                }

                ((DynamicVariableNode)child).Value = valueAsCollectionList.ElementAt(indexFromChildName);
            }
        }

        private OpcVariableValue<object> HandleReadChild(OpcReadVariableValueContext context, OpcVariableValue<object> value)
        {
            DynamicVariableNode parentNode = (DynamicVariableNode)this.Parent;
            if (parentNode == null)
            {
                return value;
            }

            // ValueProviderFromParentNode resolves this node's part of the parent's value.
            object valueOfPropertyNode = ValueProviderFromParentNode.GetValueForVariableFromParentNode(context, value, parentNode, this);

            if (valueOfPropertyNode is System.Collections.ICollection)
            {
                this.SetArrayValue(valueOfPropertyNode);
            }
            else
            {
                this.SetValueOfPropertyNode(valueOfPropertyNode);
            }

            //We need to return the status of the parent.
            if (((DynamicVariableNode)this.Parent).Status.Code != OpcStatusCode.Good)
            {
                this.Status.Update(OpcStatusCode.Bad);
            }
            else
            {
                this.Status.Update(OpcStatusCode.Good);
            }

            this.Timestamp = DateTime.Now;
            ((DynamicVariableNode)this.Parent).CallFromChild = false;
            return new OpcVariableValue<object>(this.Value);
        }

        private void SetValueOfPropertyNode(object valueOfPropertyNode)
        {
            if (valueOfPropertyNode == null)
            {
                this.Value = null;
            }
            else
            {
                // Uri values are stored as their string form, matching the string node that
                // CreateChildNodes creates for Uri fields.
                if (valueOfPropertyNode.GetType() != typeof(System.Uri))
                {
                    this.Value = valueOfPropertyNode;
                }
                else
                {
                    this.Value = valueOfPropertyNode.ToString();
                }
            }
        }

        private async Task<object> CallReadApiFunction()
        {
            // This is called on the root: the executor runs with the stored input and output
            // arguments, and its InvokeResult becomes the returned value.
            await this.OperationExecutorRead.Execute(this.NodeFunctionPair.ReadFunction.InputsArguments, this.NodeFunctionPair.ReadFunction.OutputArguments);
            return this.OperationExecutorRead.InvokeResult;
        }

        private void SetArrayValue(dynamic apiResult)
        {
            var resultObject = apiResult;

            // The dynamic call materialises any non-array IEnumerable<T> into an array before the
            // dimensions are computed.
            if (apiResult != null && !(apiResult is Array) && ((object)apiResult).GetType().ImplementsGenericInterface(typeof(IEnumerable<>)))
            {
                resultObject = apiResult.ToArray();
            }

            this.Value = resultObject;

            // Dimensions are recomputed from the stored value, so a five-element result changes
            // the node's dimensions to match it.
            this.ArrayDimensions = OpcDataTypes.GetArrayDimensions(this.Value);
        }

        protected override OpcVariableValue<object> WriteVariableValueCore(OpcWriteVariableValueContext context, OpcVariableValue<object> value)
        {
            //If node is read only and getting a write request we update its fields and return the new value to the client
            if ((this.AccessLevel & OpcAccessLevel.CurrentWrite) == 0)
            {
                // Read-only nodes, such as array items or nodes under a root that has only a read
                // function, answer a write with Bad status and return the value unchanged.
                this.Status.Update(OpcStatusCode.Bad);
                this.Timestamp = DateTime.Now;
                return value;
            }

            try
            {
                // A root write replaces the whole object, while a child write patches one property
                // of the root's value.
                if (!this.IsChild)
                {
                    return this.HandleWriteParentNode(value.Value);
                }
                else
                {
                    return this.HandleWriteChildNode(context, value);
                }
            }
            catch (Exception)
            {
                // Exceptions from conversion, reflection or the write function end here as Bad
                // status.
                this.Status.Update(OpcStatusCode.Bad);
                this.Timestamp = DateTime.Now;
            }

            return value;
        }

        private OpcVariableValue<object> HandleWriteChildNode(OpcWriteVariableValueContext context, OpcVariableValue<object> value)
        {
            DynamicVariableNode parentNode = (DynamicVariableNode)this.Parent;
            if (parentNode == null)
            {
                // Without a dynamic parent, the base implementation handles the write.
                return base.WriteVariableValueCore(context, value);
            }

            // A child write reads the root's whole value fresh from the controller. It changes
            // this one property on the parent's object inside it, found by the names of the child
            // nodes between the root and this node, and then writes the whole root value back
            // through the root's write function.
            DynamicVariableNode rootNode = this.GetOperationExecutorAndPathToParentNode(out string pathToParent);
            var apiResult = rootNode.CallReadApiFunction().GetAwaiter().GetResult();
            object parentValue = apiResult;
            foreach (var parentName in pathToParent.Split('/', StringSplitOptions.RemoveEmptyEntries))
            {
                // Each path segment goes through RemoveArraySuffix before it is looked up on the
                // current object, so every segment steps one level down.
                parentValue = ValueProviderFromParentNode.GetValueFromParentProperty(rootNode, parentValue, parentName.RemoveArraySuffix());
            }

            if (parentValue is System.Collections.ICollection)
            {
                this.SetArrayValue(parentValue);
            }
            else
            {
                this.SetNonArrayValue(value, parentValue);
            }

            // apiResult is sent rather than parentValue, so the root's write function always
            // receives the full root object.
            rootNode.CallWriteApiFunction(apiResult).GetAwaiter().GetResult();

            // The status follows the parent's current status, which this write does not update.
            if (((DynamicVariableNode)this.Parent).Status.Code != OpcStatusCode.Good)
            {
                this.Status.Update(OpcStatusCode.Bad);
            }
            else
            {
                this.Status.Update(OpcStatusCode.Good);
            }

            this.Timestamp = DateTime.Now;

            return value;
        }

        private void SetNonArrayValue(OpcVariableValue<object> value, dynamic apiResult)
        {
            // The property is found by this node's name without its ".Array" suffix, so node
            // names must match the public property names of the parent's type.
            string propertyName = this.Name.Value.EndsWith(".Array", StringComparison.Ordinal) ? this.Name.Value.Substring(0, this.Name.Value.Length - ".Array".Length) : this.Name.Value;
            // Only public instance properties are found. A name with no match leaves prop null,
            // and the access below then throws into the Bad path of WriteVariableValueCore.
            PropertyInfo prop = apiResult.GetType().GetProperty(propertyName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
            var propertyTypeForValue = prop.PropertyType;
            if (propertyTypeForValue.IsEnum)
            {
                // Enum values must arrive as text, because value.Value is cast to string before
                // Enum.Parse.
                SetEnumValue((string)value.Value, apiResult, propertyTypeForValue, prop);
            }
            else if (propertyTypeForValue.IsStandardType())
            {
                SetStandardTypeValue(value.Value, apiResult, propertyTypeForValue, prop);
            }
            else
            {
                // Any property that is not an enum or a standard type must be written as JSON
                // text, which is deserialised into the property type.
                SetComplexValue(value.Value, apiResult, propertyTypeForValue, prop);
            }
        }

        private OpcVariableValue<object> HandleWriteParentNode(object value)
        {
            // The written value, deserialised from JSON text for non-standard types, replaces Value
            // before the children are synchronised. Each public property of the node type is then
            // copied into the child node of the same name.
            this.Value = value is string json && !this.NodeDataType.IsStandardType() && !this.NodeDataType.IsEnum
                ? JsonConvert.DeserializeObject(json, this.NodeDataType, this.JsonSerializerSettings)
                : value;
            // Children are listed once and matched to properties by name in GetChildForProperty.
            var childs = ((IOpcNodeInfo)this).Children().ToList();
            foreach (var childProperty in this.NodeDataType.GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance))
            {
                DynamicVariableNode child = GetChildForProperty(childProperty, childs);
                this.SetPropertyValueFromChildNode(childProperty, child);
            }

            // The write function receives the deserialised object. When no write executor exists
            // nothing is sent, but the node still reports Good.
            this.CallWriteApiFunction(this.Value).GetAwaiter().GetResult();

            this.Timestamp = DateTime.Now;
            this.Status.Update(OpcStatusCode.Good);

            return null;
        }

        private static DynamicVariableNode GetChildForProperty(MemberInfo property, IEnumerable<IOpcNodeInfo> childNodes)
        {
            // A child matches either the plain property name or the "<name>.Array" form that
            // CreateChildNodes gives array fields; the result is null when neither exists.
            return (DynamicVariableNode)childNodes.FirstOrDefault(childNode => childNode.Name == (OpcName)property.Name || childNode.Name == (OpcName)$"{property.Name}.Array");
        }

        private async Task<object> CallWriteApiFunction(object newValue)
        {
            // Roots without a write function model have no executor, so the write is skipped and
            // null is returned.
            if (this.OperationExecutorWrite == null)
            {
                return null;
            }
            OpcArgument[] outputArguments = this.NodeFunctionPair.WriteFunction.OutputArguments;

            // The new value is passed as the only input argument.
            await this.OperationExecutorWrite.Execute(new object[] { newValue }, outputArguments);
            return this.OperationExecutorWrite.InvokeResult;
        }

        private void SetPropertyValueFromChildNode(PropertyInfo property, DynamicVariableNode childNode)
        {
            // HandleWriteParentNode has already deserialised JSON text into the node type.
            var valueOfParentNode = this.Value;

            var propertyTypeForValue = property.PropertyType;

            // Values flow from this node's Value into the child: each property read from the
            // parent object is written to the child's Value property by reflection.
            if (propertyTypeForValue.IsEnum)
            {
                // Enums make a round trip through text, ToString and then Enum.Parse, so the child
                // receives a value of the property's enum type.
                SetEnumValue(property.GetValue(valueOfParentNode).ToString(), childNode, propertyTypeForValue, childNode.GetType().GetProperty("Value"));
            }
            else
            {
                // Every property that is not an enum, including complex ones, goes through
                // Convert.ChangeType to the property type before it is set.
                SetStandardTypeValue(property.GetValue(valueOfParentNode), childNode, propertyTypeForValue, childNode.GetType().GetProperty("Value"));
            }
        }

        private void SetComplexValue(object value, object objectToSetValue, Type propertyTypeForValue, PropertyInfo propertyToSetValue)
        {
            // The value must be JSON text, because it is cast to string before deserialising.
            var deserializedValue = JsonConvert.DeserializeObject((string)value, propertyTypeForValue, this.JsonSerializerSettings);
            var convertedValue = Convert.ChangeType(deserializedValue, propertyTypeForValue, System.Globalization.CultureInfo.InvariantCulture);
            propertyToSetValue.SetValue(objectToSetValue, convertedValue);
        }

        private static void SetEnumValue(string value, object objectToSetValue, Type propertyTypeForValue, PropertyInfo propertyToSetValue)
        {
            // Enum.Parse here is case-sensitive and also accepts numeric text, so "2" yields the
            // enum value whose underlying number is 2.
            var enumValue = Enum.Parse(propertyTypeForValue, value);
            propertyToSetValue.SetValue(objectToSetValue, enumValue);
        }

        private static void SetStandardTypeValue(object value, object objectToSetValue, Type propertyTypeForValue, PropertyInfo propertyToSetValue)
        {
            // The invariant culture makes "1.5" written to a double property become 1.5 whatever
            // the server's locale.
            var convertedObject = Convert.ChangeType(value, propertyTypeForValue, System.Globalization.CultureInfo.InvariantCulture);
            propertyToSetValue.SetValue(objectToSetValue, convertedObject);
        }

        /// <summary>
        /// These explicit members let callers that hold only IDynamicVariableNode change the access
        /// level and value and request a read.
        /// </summary>
        OpcAccessLevel IDynamicVariableNode.AccessLevel { get => this.AccessLevel; set => this.AccessLevel = value; }

        object IDynamicVariableNode.Value { get => this.Value; set => this.Value = value; }

        OpcVariableValue<object> IDynamicVariableNode.ReadVariableValue(OpcReadVariableValueContext context) => this.ReadVariableValue(context);
    }
}
