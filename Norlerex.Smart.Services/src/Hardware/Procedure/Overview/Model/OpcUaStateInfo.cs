/*
 * Holds whether the OPC UA server is started, as read by OpcUaServerService.
 */
namespace Norlerex.Smart.Services.Hardware.Procedure.Overview.Model;

public class OpcUaStateInfo
{
    public bool IsStarted { get; set; }
}
