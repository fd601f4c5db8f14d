/*
 * Request body for calling an OPC UA method: the method node, its owning node, and the input
 * arguments handed to ReadMethodNode.
 */
using Norlerex.Domain.OpcUa.Client.OpcUaClientService.Model;
namespace Norlerex.Smart.Website.Areas.Procedure.OverallView;

public sealed class MethodPostModel
{
    public string OwnerNodeId { get; set; }

    public string MethodNodeId { get; set; }

    public InputPostArgumentModel[] InputParams { get; set; }
}
