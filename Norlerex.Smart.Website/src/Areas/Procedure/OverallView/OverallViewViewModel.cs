/*
 * Data the overview page renders: whether the server is running, the IP and port used for the
 * client endpoint, a websocket auth token, the browsed node tree, and whether the client
 * connected.
 */
using Norlerex.Domain.OpcUa.Client.OpcUaClientService.Model;
namespace Norlerex.Smart.Website.Areas.Procedure.OverallView;

public sealed class OverallViewViewModel
{
    public bool IsServerRunning { get; set; }

    public string IpAddress { get; set; }

    public string AuthToken { get; set; }

    public int PortNumber { get; set; }

    public List<OpcNodeInfoModel> NodeTree { get; set; }

    public bool ClientIsConnected { get; set; }
}
