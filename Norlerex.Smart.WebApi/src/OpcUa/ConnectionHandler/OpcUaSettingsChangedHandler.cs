/*
 * Keeps the OPC UA server in step with stored settings by consuming change events. A settings
 * change pushes only the general settings and a security change pushes only the security settings,
 * each through its own Change call. Failures are not rethrown; they are published as
 * OpcUaErrorChangedEvent. The constructor also subscribes to server state changes, so each
 * transition publishes an OpcUaStateInfoChangedEvent.
 */
using Norlerex.Core.Base.Crosscutting.Events;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Domain.OpcUa.Server;
using Norlerex.Smart.Services.Hardware.Procedure.General.Rest.Model;
using Norlerex.Smart.Services.Hardware.Procedure.Overview.Model;
using Norlerex.Smart.WebApi.Domain.Procedure.Security.Storage;
using Norlerex.Smart.WebApi.Domain.Procedure.Security.Storage.Events;
using Norlerex.Smart.WebApi.Domain.Procedure.Settings.Storage;
using Norlerex.Smart.WebApi.Domain.Procedure.Settings.Storage.Events;
using Norlerex.Smart.WebApi.Infrastructure.Events;
using Opc.UaFx;
using Opc.UaFx.Server;
using System;
using System.Security.Cryptography;

namespace Norlerex.Smart.WebApi.OpcUa.ConnectionHandler;

public class OpcUaSettingsChangedHandler : IEventConsumer<ProcedureSettingsChangedEvent>, IEventConsumer<ProcedureSecurityChangedEvent>
{
    private readonly IOpcServer Server;
    private readonly IEventPublisher EventPublisher;
    private readonly ITranslationService TranslationService;

    public OpcUaSettingsChangedHandler(IOpcServer server, IEventPublisher eventPublisher, ITranslationService translationService)
    {
        TranslationService = translationService;
        EventPublisher = eventPublisher;
        Server = server;
        // Each constructed instance adds its own listener, so a state change publishes once per
        // live instance.
        Server.Server.StateChanged += Server_StateChanged;
    }
    
    public virtual void Initialize()
    {
    }

    private void Server_StateChanged(object sender, OpcServerStateChangedEventArgs e)
    {
        // Every state other than Started, Starting included, reports IsStarted as false.
        EventPublisher.Publish(new OpcUaStateInfoChangedEvent(new OpcUaStateInfo() { IsStarted = e.NewState == OpcServerState.Started }));

    }

    public void HandleEvent(ProcedureSettingsChangedEvent eventMessage)
    {
        try
        {
            RefreshSettingsInternal(eventMessage);
        }
        catch (Exception exc)
        {
            // exc.ToString() puts the full exception text, stack trace included, into the
            // published message.
            EventPublisher.Publish(new OpcUaErrorChangedEvent(new OpcUaServerError() { ErrorMessage = exc.ToString() }));
        }
    }

    private void RefreshSettingsInternal(ProcedureSettingsChangedEvent eventMessage)
    {
        ProcedureSettingDb changedItem = eventMessage.ChangedItem;
        Server.ChangeGeneralSettings(changedItem.ToServerGeneralSettings());
    }

    public void HandleEvent(ProcedureSecurityChangedEvent eventMessage)
    {
        try
        {
            RefreshSettingsInternal(eventMessage);
        }
        catch (CryptographicException e)
        {
            // Certificate errors get a translated prefix followed by only the exception message,
            // without a stack trace. C# requires this specific catch to come before the general
            // one.
            EventPublisher.Publish(new OpcUaErrorChangedEvent(new OpcUaServerError() { ErrorMessage = TranslationService.Translate("CryptographicErrorCertificate") + e.Message }));
        }
        catch (Exception exc)
        {
            EventPublisher.Publish(new OpcUaErrorChangedEvent(new OpcUaServerError() { ErrorMessage = exc.ToString() }));
        }
    }

    private void RefreshSettingsInternal(ProcedureSecurityChangedEvent eventMessage)
    {
        Server.ChangeSecuritySettings(eventMessage.ChangedItem.ToServerSecuritySettings());
    }
}
