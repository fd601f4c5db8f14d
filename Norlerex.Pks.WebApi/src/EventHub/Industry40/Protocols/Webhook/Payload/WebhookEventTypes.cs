/*
 * Webhook event kinds; the attribute makes System.Text.Json write them as their names, not as
 * numbers.
 */
using System.Text.Json.Serialization;

namespace Norlerex.Pks.WebApi.EventHub.Industry40.Protocols.Webhook.Payload
{
    [JsonConverter(typeof(JsonStringEnumConverter))]
    public enum WebhookEventTypes
    {
        StartOfSequence,
        EndOfSequence,
        NewPositionResult,
    }
}
