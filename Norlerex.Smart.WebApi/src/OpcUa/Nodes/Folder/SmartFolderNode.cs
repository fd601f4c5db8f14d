/*
 * Builds an OPC UA folder for an object and expands it recursively. An array gets one child folder
 * per element, named by the element's IOpcArrayItem.Id or its position. A complex object gets one
 * child per property: enum and standard-type properties become variable nodes, and the rest become
 * nested folders. The constructor adds array children first, then method nodes, then event nodes,
 * then property children. UpdateArrayItems later re-reads the array and compares it with
 * ArrayChildren by Equals. It returns the folders it created and removed so the caller can publish
 * those changes.
 */
using Norlerex.Domain.OpcUa.Infrastructure;
using Norlerex.Smart.WebApi.Infrastructure.Utils;
using Norlerex.Smart.WebApi.OpcUa.Infrastructure.NodeStructure;
using Norlerex.Smart.WebApi.OpcUa.Nodes.Event;
using Norlerex.Smart.WebApi.OpcUa.Nodes.Method;
using Norlerex.Smart.WebApi.OpcUa.Nodes.Variable;
using Opc.UaFx;
using System.Collections;
using System.Globalization;
using System.Reflection;

namespace Norlerex.Smart.WebApi.OpcUa.Nodes.Folder
{
    public class SmartFolderNode : OpcFolderNode, ISmartFolderNode
    {
        private readonly ISmartNodeMethodHandler MethodHandler;
        private readonly SmartNodeInfo NodeInfo;
        private readonly ISmartEventHandler EventHandler;
        /// <summary>
        /// Keyed by the int used as the child's node name. DetectArrayElementsToDelete depends on
        /// this, because it parses the name back into the key.
        /// </summary>
        private readonly Dictionary<int, SmartFolderNode> ArrayChildren = new();

        public SmartFolderNode(SmartNodeInfo nodeInfo, ISmartNodeMethodHandler methodHandler, ISmartEventHandler eventHandler) : base(nodeInfo.Parent, nodeInfo.Name)
        {
            EventHandler = eventHandler;
            NodeInfo = nodeInfo;
            MethodHandler = methodHandler;
            if (nodeInfo.NodeDataType.IsArray)
            {
                CreateArrayChildrenIfNeeded();
            }

            methodHandler.HandleMethods(this, nodeInfo.Instance);
            eventHandler.HandleEvents(this, nodeInfo);
            CreateChildNodes();
        }

        private void CreateArrayChildrenIfNeeded()
        {
            if (!NodeInfo.NodeDataType.IsArray) return;
            var nodeDataTypeWithoutArray = NodeInfo.NodeDataType.GetCorrectTypeWithoutArrayInformation();
            // A null instance is treated as an empty sequence, so an array property with no value
            // gets no children.
            IEnumerable instanceAsEnumerable = NodeInfo.Instance as IEnumerable ?? Array.Empty<object>();

            int index = 0;
            foreach (object item in instanceAsEnumerable)
            {
                string nameOfChild = $"{GetInitialNameOfChild(item, index)}";
                SmartNodeInfo childNodeInfo = new(this, nameOfChild, nodeDataTypeWithoutArray, item, NodeInfo.Instance, NodeInfo.NodeManagerContext);
                SmartFolderNode folderNodeOfArrayElement = new(childNodeInfo, MethodHandler, EventHandler);
                // Dictionary.Add throws ArgumentException on a duplicate key, for example when two
                // IOpcArrayItem elements share the same Id.
                ArrayChildren.Add(GetInitialNameOfChild(item, index), folderNodeOfArrayElement);
                index++;
            }
            // ApplyChanges needs a node manager context. Without one, the children are built but
            // not applied here.
            if (NodeInfo.NodeManagerContext == null) return;
            ApplyChanges(NodeInfo.NodeManagerContext);
        }

        /// <summary>
        /// IOpcArrayItem elements keep their own Id as their name. Any other element is named by
        /// its position, so the third plain element becomes "2".
        /// </summary>
        private static int GetInitialNameOfChild(object item, int index)
        {
            if (item is IOpcArrayItem arrayItem)
            {
                return arrayItem.Id;
            }
            return index;
        }

        private void CreateChildNodes()
        {
            // Returns for arrays, enums and standard types. Only complex objects are split into
            // property children; arrays are expanded by CreateArrayChildrenIfNeeded instead.
            if (!(!NodeInfo.NodeDataType.IsArray && !NodeInfo.NodeDataType.IsEnum) || NodeInfo.NodeDataType.IsStandardType())
                return;

            var nodeDataTypeProperties = NodeInfo.NodeDataType.GetProperties();

            // Properties whose names match any IOpcCategory property are skipped, so those members
            // never become nodes.
            foreach (var propertyInfo in nodeDataTypeProperties.Where(x => !typeof(IOpcCategory).GetProperties().Any(y => y.Name == x.Name)))
            {

                var instanceCurrentProperty = propertyInfo.GetValue(NodeInfo.Instance);
                var typeOfCurrentProperty = propertyInfo.PropertyType.GetCorrectType();
                SmartNodeInfo newNodeInfo = new(this, propertyInfo.Name, typeOfCurrentProperty, instanceCurrentProperty, NodeInfo.Instance, NodeInfo.NodeManagerContext, propertyInfo);
                if (propertyInfo.PropertyType.IsEnum || propertyInfo.PropertyType.IsStandardType())
                {
                    // The new node is not stored here. It receives this folder as its parent
                    // through newNodeInfo.
                    new SmartVariableNode(newNodeInfo, MethodHandler, EventHandler);
                }
                else
                {
                    new SmartFolderNode(newNodeInfo, MethodHandler, EventHandler);
                }
            }
        }

        /// <summary>
        /// Removals run before additions, so keys freed by removed children are already gone when
        /// GetNameOfChild picks a key for a new plain element.
        /// </summary>
        public Tuple<List<IOpcNode>, List<IOpcNode>> UpdateArrayItems()
        {
            List<IOpcNode> nodesToAdd = new();
            List<IOpcNode> nodesToRemove = new();

            if (!NodeInfo.NodeDataType.IsArray) return new(nodesToAdd, nodesToRemove);

            // Reads the value again through the parent's property where possible. A replaced array
            // is then seen, rather than the one captured at construction.
            var instance = GetNodeValue();
            var instanceAsEnumerable = instance as IEnumerable;

            DetectArrayElementsToDelete(instanceAsEnumerable, nodesToRemove);
            DetectArrayElementsToAdd(instanceAsEnumerable, nodesToAdd);

            ApplyChanges(NodeInfo.NodeManagerContext);
            return new(nodesToAdd, nodesToRemove);
        }

        private void DetectArrayElementsToAdd(IEnumerable instanceAsEnumerable, List<IOpcNode> nodesToAdd)
        {
            var dataTypeWithoutArray = NodeInfo.NodeDataType.GetCorrectTypeWithoutArrayInformation();
            foreach (var item in instanceAsEnumerable)
            {
                // An element that equals the instance of an existing child is already represented
                // and is skipped.
                if (ArrayChildren.Values.Any(x => x.NodeInfo.Instance.Equals(item))) continue;

                var nameOfItem = GetNameOfChild(item);
                SmartNodeInfo childNodeInfo = new(this, $"{nameOfItem}", dataTypeWithoutArray, item, NodeInfo.Instance, NodeInfo.NodeManagerContext);
                SmartFolderNode folderNodeOfArrayElement = new(childNodeInfo, MethodHandler, EventHandler);
                ArrayChildren.Add(nameOfItem, folderNodeOfArrayElement);
                nodesToAdd.Add(folderNodeOfArrayElement);
            }
        }

        private int GetNameOfChild(object item)
        {
            if (item is IOpcArrayItem arrayItem)
            {
                return arrayItem.Id;
            }

            // Plain elements do not use their position here. Their key comes from
            // FirstAvailableInt over the current keys.
            return ArrayChildren.Keys.FirstAvailableInt();
        }

        private void DetectArrayElementsToDelete(IEnumerable instanceAsEnumerable, List<IOpcNode> nodesToRemove)
        {
            foreach (SmartFolderNode item in ArrayChildren.Values)
            {
                // A child stays only while some element still equals its instance.
                if (instanceAsEnumerable.Cast<object>().Any(x => x.Equals(item.NodeInfo.Instance))) continue;

                var stringNameOfNode = item.Name.ToString();
                // Node names are built from the int keys, so parsing the name gives back the key
                // to remove.
                var indexOfDeleteItem = int.Parse(stringNameOfNode, CultureInfo.InvariantCulture);
                ArrayChildren.Remove(indexOfDeleteItem);
                nodesToRemove.Add(item);

            }
        }

        private object GetNodeValue()
        {
            object instance;
            // Array-element children are created without PropertyInfo, so they fall back to the
            // instance stored at construction.
            if (NodeInfo.PropertyInfo != null && NodeInfo.ParentInstance is not null)
            {
                instance = NodeInfo.PropertyInfo.GetValue(NodeInfo.ParentInstance);
            }
            else
            {
                instance = NodeInfo.Instance;
            }
            return instance;
        }
    }
}
