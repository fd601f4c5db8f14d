/*
 * Reports and toggles the OPC UA server. The state endpoint reads IsStarted straight from
 * IOpcServer, while start and stop go through IOpcUaConnectionHandler.
 */
using Norlerex.Domain.OpcUa.Server;
using Norlerex.Smart.Services.Hardware.Procedure.Overview.Model;
using Norlerex.Smart.WebApi.OpcUa.ConnectionHandler;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Smart.WebApi.Domain.Procedure.OpcUaServer.Api;

[ApiController]
public sealed class ProcedureOpcUaServerController : ControllerBase
{
    private readonly IOpcUaConnectionHandler ConnectionHandler;
    private readonly IOpcServer OpcServer;

    public ProcedureOpcUaServerController(IOpcUaConnectionHandler connectionHandler, IOpcServer opcServer)
    {
        OpcServer = opcServer;
        ConnectionHandler = connectionHandler;
    }

    [HttpGet]
    [Route("/api/v1.0/procedure/opcuaserver/stateinfo")]
    public IActionResult OpcUaServerStateInfo()
    {
        // Only IsStarted is filled in on the returned OpcUaStateInfo.
        var ingestionState = new OpcUaStateInfo { IsStarted = OpcServer.IsStarted };
        return Ok(ingestionState);
    }

    [HttpPost]
    [Route("/api/v1.0/procedure/opcuaserver/start")]
    public IActionResult StartOpcUaServer()
    {
        // Returns 200 once StartServer returns; any exception it throws propagates out of the
        // action.
        ConnectionHandler.StartServer();
        return Ok();
    }

    [HttpPost]
    [Route("/api/v1.0/procedure/opcuaserver/stop")]
    public IActionResult StopOpcUaServer()
    {
        // Returns 200 once StopServer returns, in the same way as start.
        ConnectionHandler.StopServer();

        return Ok();
    }
}
