/*
 * Classifies browsed Opc.UaFx node infos as folder, file, object, method, variable or event nodes.
 * Each check has a bool-only overload that forwards to an overload with an out parameter. That out
 * value is the cast node on success and null when the node is not of that class, so callers can
 * test and cast in one step.
 */
using System;
using Opc.Ua;
using Opc.UaFx.Client;

namespace Norlerex.Domain.OpcUa.Infrastructure
{
    public static class OpcNodeInfoExtensions
    {
        private const string BaseEventTypeId = "2041";

        public static bool IsFolderNode(this OpcNodeInfo node)
        {
            // This is an exact match on the type definition id, so a node whose type definition
            // derives from FolderType is not reported as a folder.
            return node.Reference.TypeDefinitionId == ObjectTypeIds.FolderType;
        }

        public static bool IsFileNode(this OpcNodeInfo node)
        {
            return IsFileNode(node, out _);
        }

        public static bool IsFileNode(this OpcNodeInfo node, out OpcObjectNodeInfo objectNode)
        {
            // The out value is assigned before the early return because the compiler requires
            // every path to set it.
            objectNode = null;
            if (node is not OpcObjectNodeInfo opcObjectNodeInfo)
                return false;
            
            objectNode = opcObjectNodeInfo;
            // The out value is set even when this returns false. Only the type definition's own
            // name is compared, ignoring case, so a subtype of FileType with a different name does
            // not count as a file.
            return opcObjectNodeInfo.TypeDefinition.Name.Value.Equals("FileType", StringComparison.InvariantCultureIgnoreCase);
        }

        public static bool IsObjectNode(this OpcNodeInfo node)
        {
            return IsObjectNode(node, out _);
        }

        public static bool IsObjectNode(this OpcNodeInfo node, out OpcObjectNodeInfo objectNode)
        {
            if (node is OpcObjectNodeInfo opcObjectNodeInfo)
            {
                objectNode = opcObjectNodeInfo;
                return true;
            }

            objectNode = null;
            return false;
        }

        public static bool IsMethodNode(this OpcNodeInfo node)
        {
            return IsMethodNode(node, out _);
        }

        public static bool IsMethodNode(this OpcNodeInfo node, out OpcMethodNodeInfo methodNode)
        {
            if (node is OpcMethodNodeInfo opcMethodNodeInfo)
            {
                methodNode = opcMethodNodeInfo;
                return true;
            }

            methodNode = null;
            return false;
        }

        public static bool IsVariableNode(this OpcNodeInfo node)
        {
            return IsVariableNode(node, out _);
        }

        public static bool IsVariableNode(this OpcNodeInfo node, out OpcVariableNodeInfo variableNode)
        {
            if (node is OpcVariableNodeInfo opcVariableNodeInfo)
            {
                variableNode = opcVariableNodeInfo;
                return true;
            }

            variableNode = null;
            return false;
        }

        public static bool IsEventNode(this OpcNodeInfo node)
        {
            return IsEventNode(node, out _);
        }

        public static bool IsEventNode(this OpcNodeInfo node, out OpcObjectNodeInfo objectNodeInfo)
        {
            // Only the immediate base type id of the type definition is compared with the
            // constant. A type that derives from the event base through further levels is
            // therefore not detected.
            return IsObjectNode(node, out objectNodeInfo) && (objectNodeInfo?.TypeDefinition.BaseTypeId.ValueAsString == BaseEventTypeId);
        }
    }
}
