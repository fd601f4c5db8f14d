/*
 * Wires the OPC UA server at startup: adds the node manager to the server, initialises the
 * settings-change handler, refreshes the connection, then launches a background loop that
 * refreshes all nodes at a configured interval while the server is started. Any exception during
 * setup is published as an OPC UA error event instead of failing startup. The setup and the loop
 * share the server, node manager and event publisher fields.
 */
using Norlerex.Core.Base.Crosscutting.Events;
using Norlerex.Domain.OpcUa.Server;
using Norlerex.Smart.Services.Hardware.Procedure.General.Rest.Model;
using Norlerex.Smart.WebApi.Infrastructure.Configuration.AppSettings;
using Norlerex.Smart.WebApi.Infrastructure.Events;
using Norlerex.Smart.WebApi.OpcUa.ConnectionHandler;
using Norlerex.Smart.WebApi.OpcUa.NodeManager;
using Opc.UaFx.Server;

namespace Norlerex.Smart.WebApi.Infrastructure.Startup.Steps;

public sealed class StartOpcUa : IAsyncStartupStep {
    private readonly OpcUaSettingsChangedHandler SettingsChangedHandler;
    private readonly IEventPublisher EventPublisher;
    private readonly IOpcServer OpcServer;
    private readonly SmartNodeManager NodeManager;
    private readonly IAppSettingsConfiguration AppSettingsConfiguration;
    private readonly IOpcUaConnectionHandler ConnectionHandler;
    public int StepNumber { get => 900; }
    public IApplicationBuilder AppBuilder { get; set; }

    public StartOpcUa(IOpcUaConnectionHandler connectionHandler,
        OpcUaSettingsChangedHandler settingsChangedHandler,
        IEventPublisher eventPublisher,
        IOpcServer opcServer,
        SmartNodeManager nodeManager,
        IAppSettingsConfiguration appSettingsConfiguration) {
        ConnectionHandler = connectionHandler;
        NodeManager = nodeManager;
        AppSettingsConfiguration = appSettingsConfiguration;
        OpcServer = opcServer;
        EventPublisher = eventPublisher;
        SettingsChangedHandler = settingsChangedHandler;
    }

    public Task Execute() {
        try {
            // If any of these four calls throws, the later ones are skipped, so the node update
            // loop is not started.
            OpcServer.AddNodeManagers(new List<OpcNodeManager>() { NodeManager });
            SettingsChangedHandler.Initialize();
            ConnectionHandler.RefreshConnection();
            UpdateNodesTask();
        } catch (Exception e) {
            // e.ToString() puts the exception type, message and stack trace into the published
            // error message.
            EventPublisher.Publish(new OpcUaErrorChangedEvent(new OpcUaServerError { ErrorMessage = e.ToString() }));
        }

        return Task.CompletedTask;
    }

    /// <summary>
    /// The interval is read once, so later configuration changes need a restart. The loop never
    /// ends and is not cancellable; exceptions from UpdateAllNodes are published as OPC UA error
    /// events and the loop continues, because the Task is never awaited.
    /// </summary>
    private void UpdateNodesTask() {
        var updateTimeFrame = AppSettingsConfiguration.RefreshNodesIntervallInMilliseconds;
        Task.Run(async () => {
            while (true) {
                // While the server is not started the loop only waits; with an interval of 1000 ms
                // it checks again once a second.
                if (OpcServer.IsStarted) {
                    try {
                        NodeManager.UpdateAllNodes();
                    } catch (Exception e) {
                        EventPublisher.Publish(new OpcUaErrorChangedEvent(new OpcUaServerError { ErrorMessage = e.ToString() }));
                    }
                }
                // The delay follows each update, so the actual period is the update's duration
                // plus the interval.
                await Task.Delay(updateTimeFrame);
            }
        });
    }
}
