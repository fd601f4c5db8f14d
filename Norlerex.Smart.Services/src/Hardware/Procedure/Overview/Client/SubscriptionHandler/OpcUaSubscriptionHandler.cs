/*
 * Turns each OPC UA event received by a client subscription into a flat JSON object and forwards
 * it through IOpcUaEventPublisherService. Handler reads the event's non-public DataStore property
 * by reflection and treats it as an OpcEventNodeView. It builds JSON from that view's filter
 * select clause and posts the result. Failures while sending are logged with Trace and swallowed.
 */
using Norlerex.Smart.Services.Hardware.Procedure.Overview.Client.EventPublishingService;
using Norlerex.Smart.Services.Hardware.Procedure.Overview.Client.EventPublishingService.EventData;
using Newtonsoft.Json;
using Opc.UaFx.Client;
using System.Text;

namespace Norlerex.Smart.Services.Hardware.Procedure.Overview.Client.SubscriptionHandler;

/// <summary>
/// Handles the event that a subscribed server value is changed.
/// </summary>
public class OpcUaSubscriptionHandler : ISubscriptionHandler
{
    private readonly IOpcUaEventPublisherService OpcUaEventPublisherService;

    public OpcUaSubscriptionHandler(IOpcUaEventPublisherService eventPublisherService) 
    {
        OpcUaEventPublisherService = eventPublisherService;
    }

    /// <summary>
    /// Event handler function for value changed subscription on the OPC/UA server.
    /// </summary>
    public async void Handler(object sender, OpcEventReceivedEventArgs e) 
    {
        if (e.Event is null) return;

        // If the event type has no such property, the null-conditional below yields null and the
        // handler returns without sending anything.
        var dataStoreProperty = e.Event.GetType().GetProperty("DataStore", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        var dataStore = dataStoreProperty?.GetValue(e.Event);

        if (dataStore is null) return;

        var jsonContent = GenerateJsonContentFromDataStore((dataStore as OpcEventNodeView)!);

        try
        {
            await OpcUaEventPublisherService.SendEventArgsToWebApiForWebsocketUpdate(new OpcEventArgs()
            {
                Content = jsonContent
            });
        }
        catch (Exception ex)
        {
            // Exceptions must not escape this async void event handler.
            System.Diagnostics.Trace.TraceError($"Forwarding OPC UA event failed: {ex}");
        }
    }

    private static string GenerateJsonContentFromDataStore(OpcEventNodeView dataStore) 
    {
        var stringBuilder = new StringBuilder();

        stringBuilder.Append('{');
        // Each select element with a non-empty node path becomes one "path": value pair, with the
        // value serialized by Json.NET; for example, paths Message and Severity give {"Message":
        // "...", "Severity": 500}.
        foreach (var selectElement in dataStore.Filter!.SelectClause) 
        {
            string key = selectElement.NodePath.ToString();

            if (string.IsNullOrEmpty(key)) 
            { }
            else 
            {
                var value = dataStore.Get<dynamic>(key);

                stringBuilder.Append($"\"{selectElement.NodePath}\": {JsonConvert.SerializeObject(value)},");
            }
        }
        // Removes the comma after the last appended pair.
        stringBuilder.Remove(stringBuilder.Length - 1, 1);
        stringBuilder.Append('}');

        return stringBuilder.ToString();
    }
}
