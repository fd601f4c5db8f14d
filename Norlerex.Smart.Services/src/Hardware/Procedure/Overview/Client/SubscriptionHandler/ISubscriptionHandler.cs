/*
 * Its method has the event-handler shape for OpcEventReceivedEventArgs, so it can be subscribed
 * directly.
 */
using Opc.UaFx.Client;

namespace Norlerex.Smart.Services.Hardware.Procedure.Overview.Client.SubscriptionHandler;

public interface ISubscriptionHandler
{
    void Handler(object sender, OpcEventReceivedEventArgs e);
}
