using Opc.UaFx;
namespace Norlerex.Smart.Services.Hardware.Procedure.Overview.Client.EventPublishingService.EventData;

/// <summary>
/// Data object for sending web-socket updates to the front-end apps.
/// </summary>
public class OpcEventArgs : EventArgs
{
    /// <summary>
    /// Holds the event as a JSON object string built from the node paths and values of the select
    /// clause.
    /// </summary>
    public string? Content { get; set; } = default!;
}
