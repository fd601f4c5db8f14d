/*
 * Starts, stops and reconfigures the OPC UA server from stored procedure settings. StartServer and
 * RefreshConnection both read the general and security settings from their storage services and
 * push both to the server in one ChangeAllSettings call. Only StartServer goes on to start the
 * server. StopServer stops the OPC UA client before it stops the server.
 */
using Norlerex.Domain.OpcUa.Client;
using Norlerex.Domain.OpcUa.Server;
using Norlerex.Smart.WebApi.Domain.Procedure.Security.Storage.Services;
using Norlerex.Smart.WebApi.Domain.Procedure.Settings.Storage.Services;

namespace Norlerex.Smart.WebApi.OpcUa.ConnectionHandler;

public class OpcUaConnectionHandler : IOpcUaConnectionHandler
{
    private readonly IProcedureSettingsServiceDb ProcedureSettingsService;
    private readonly IOpcServer Server;
    private readonly IProcedureSecurityServiceDb ProcedureSecurityService;
    private readonly IOpcUaClient OpcUaClient;

    public OpcUaConnectionHandler(IProcedureSettingsServiceDb procedureSettingsService,
        IOpcServer server,
        IProcedureSecurityServiceDb procedureSecurityService,
        IOpcUaClient opcUaClient)
    {
        ProcedureSecurityService = procedureSecurityService;
        OpcUaClient = opcUaClient;
        Server = server;
        ProcedureSettingsService = procedureSettingsService;
    }

    public void StartServer()
    {
        // This guard means a repeated StartServer call neither re-applies settings nor calls Start
        // again while the server is starting or already running.
        if (Server.State == Opc.UaFx.Server.OpcServerState.Started || Server.State == Opc.UaFx.Server.OpcServerState.Starting)
            return;

        var generalSettings = ProcedureSettingsService.GetProcedureSettings();
        var securitySettings = ProcedureSecurityService.GetProcedureSecurity();

        Server.ChangeAllSettings(generalSettings.ToServerGeneralSettings(), securitySettings.ToServerSecuritySettings());
        Server.Start();
    }

    public void StopServer()
    {
        OpcUaClient.StopClient();
        Server.Stop();
    }

    public void RefreshConnection()
    {
        RefreshSettingsInternal();
    }

    private void RefreshSettingsInternal()
    {
        var generalSettings = ProcedureSettingsService.GetProcedureSettings();
        var securitySettings = ProcedureSecurityService.GetProcedureSecurity();

        // There is no state check here, so settings are applied whether the server is running or
        // stopped, and the server is never started from this path.
        Server.ChangeAllSettings(generalSettings.ToServerGeneralSettings(), securitySettings.ToServerSecuritySettings());
    }
}
