/*
 * Turns a browsed OPC UA node into a tree of OpcNodeInfoModel items for display, recursing into
 * children. Each child is typed as a folder, method, variable, file or event node, in that order
 * of checks. Method nodes get their input and output parameter lists, and event nodes are flagged
 * when a subscription key matches. The parent's Subscriptions array is passed down unchanged, so
 * nodes at any depth check the same keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norlerex.Domain.OpcUa.Client.OpcUaClientService.Model;
using Norlerex.Domain.OpcUa.Infrastructure;
using Opc.UaFx;
using Opc.UaFx.Client;

namespace Norlerex.Domain.OpcUa.Client.OpcUaClientService
{
    public static class NodeInfoModelChildHandler
    {
        public static void FillChildNodeInfos(OpcNodeInfo nodeInfo, OpcNodeInfoModel opcNodeInfoModel)
        {
            foreach (var childNode in nodeInfo.Children())
            {
                // Skips a child whose Name equals the Name of an item already in the list, so a
                // repeated child is added once.
                if (!opcNodeInfoModel.Items.Any(x => x.Name == childNode.Name))
                {
                    var nodeInfoModel = new OpcNodeInfoModel
                    {
                        Name = childNode.DisplayName,
                        NodeId = childNode.NodeId.ToString(),
                        ParentId = nodeInfo.NodeId.ToString(),
                        Subscriptions = opcNodeInfoModel.Subscriptions
                    };
                    if (childNode.IsFolderNode())
                    {
                        nodeInfoModel.NodeType = OpcNodeType.FolderNode;
                        FillChildNodeInfos(childNode, nodeInfoModel);
                        // A folder with no kept children is not added, because continue skips the
                        // Add below. Folders that hold only empty folders are pruned the same way.
                        if (!nodeInfoModel.Items.Any()) continue;
                    }
                    else if (childNode.IsMethodNode(out var methodNodeInfo))
                    {
                        nodeInfoModel.NodeType = OpcNodeType.MethodNode;
                        FillNodeArguments(
                            nodeInfoModel.InputParams,
                            methodNodeInfo.GetInputArguments());
                        FillNodeArguments(
                            nodeInfoModel.OutputParams,
                            methodNodeInfo.GetOutputArguments());
                    }
                    else if (childNode.IsVariableNode())
                    {
                        nodeInfoModel.NodeType = OpcNodeType.VariableNode;
                        // Variable nodes recurse, but unlike folders they are kept even when they
                        // have no children.
                        FillChildNodeInfos(childNode, nodeInfoModel);
                    }
                    else if (childNode.IsFileNode())
                    {
                        nodeInfoModel.NodeType = OpcNodeType.FileNode;
                    }
                    else if (childNode.IsEventNode(out var eventTypeNode))
                    {
                        nodeInfoModel.NodeType = OpcNodeType.EventNode;
                        nodeInfoModel.DataTypeId =
                            eventTypeNode.TypeDefinitionId.ToString();
                        // The key is "parentId;eventTypeId", the same format OpcUaClientService
                        // builds for its subscriptions. For example, parent "ns=2;s=Machine" and
                        // type "ns=2;i=5" give "ns=2;s=Machine;ns=2;i=5".
                        nodeInfoModel.HasSubscription = opcNodeInfoModel.Subscriptions
                                                                        .Any(x => x.Equals(
                                                                             nodeInfoModel
                                                                                 .ParentId
                                                                             + ";"
                                                                             + nodeInfoModel
                                                                                .DataTypeId,
                                                                             StringComparison
                                                                                .InvariantCulture));
                        FillChildNodeInfos(childNode, nodeInfoModel);
                    }

                    // A child that matches none of the branches is still added, with its default
                    // NodeType.
                    opcNodeInfoModel.Items.Add(nodeInfoModel);
                }
            }
        }

        /// <summary>
        /// Builds one parameter model per method argument, with a starting Value the caller can
        /// edit.
        /// </summary>
        private static void FillNodeArguments(
            ICollection<OpcNodeParamModel> parameters,
            IEnumerable<OpcArgumentInfo> arguments)
        {
            foreach (var inputArgument in arguments)
            {
                var param = new OpcNodeParamModel
                {
                    Name = inputArgument.Name,
                    UId = inputArgument.Name ?? "",
                    Value = string.Empty,
                    DataType = inputArgument.DataType.Name.Value,
                    DataTypeId = inputArgument.DataTypeId.ToString(),
                    OpcDataType = OpcDataTypes.GetDataType(inputArgument.DataTypeId),
                    IsEnum = inputArgument.DataType.IsEnum,
                    IsArray = inputArgument.IsArray
                };
                // For system types other than string, scalar arguments start at the type's default
                // value as text. For example, Int32 gives "0" and Boolean gives "False"; strings
                // and arrays stay empty.
                if (inputArgument.DataType.IsSystemType)
                {
                    var valueType = OpcData.GetType(inputArgument.DataTypeId);
                    if (valueType != typeof(string) && !inputArgument.IsArray)
                    {
                        param.Value = Activator.CreateInstance(valueType).ToString();
                    }
                }

                // For enums, the member list is attached and Value becomes the first member's
                // numeric value, replacing any default set above.
                if (param.IsEnum)
                {
                    param.EnumMember = inputArgument.DataType.GetEnumMembers();
                    param.Value = param.EnumMember.First().Value.ToString(
                        System.Globalization.CultureInfo.InvariantCulture);
                }

                parameters.Add(param);
            }
        }
    }
}
