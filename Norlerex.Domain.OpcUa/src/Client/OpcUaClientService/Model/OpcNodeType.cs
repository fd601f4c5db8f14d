/*
 * The five node kinds that OpcNodeInfoModel.NodeType can hold.
 */
namespace Norlerex.Domain.OpcUa.Client.OpcUaClientService.Model
{
    public enum OpcNodeType
    {
        FolderNode,
        MethodNode,
        FileNode,
        VariableNode,
        EventNode
    }
}
