/*
 * JsonStringEnumConverter writes these values as member names, and All is also the default value
 * 0.
 */
using System.Text.Json.Serialization;

namespace  Norlerex.Pks.Services.Hardware.Settings.Industry40.Webhook.Model
{
    [JsonConverter(typeof(JsonStringEnumConverter))]
    public enum EventsForWebhooks
    {
        All,
        StartOfSequence,
        EndOfSequence,
        NewPositionResult
    }
}
