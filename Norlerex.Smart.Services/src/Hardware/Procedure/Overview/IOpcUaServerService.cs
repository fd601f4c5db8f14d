/*
 * Contract with one asynchronous call that loads the OPC UA state info object.
 */
using System.Threading.Tasks;
using Norlerex.Smart.Services.Hardware.Procedure.Overview.Model;

namespace Norlerex.Smart.Services.Hardware.Procedure.Overview;

public interface IOpcUaServerService
{
    Task<OpcUaStateInfo> GetStateInfo();
}
