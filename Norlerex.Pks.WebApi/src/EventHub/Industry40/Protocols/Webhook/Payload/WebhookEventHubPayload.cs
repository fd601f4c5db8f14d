/*
 * Carries one webhook event: its type, the process step, the part barcode, the sequence id and,
 * for position results only, the IO result. ToString renders these fields as text.
 */
namespace Norlerex.Pks.WebApi.EventHub.Industry40.Protocols.Webhook.Payload
{
    /// <summary>
    ///     Payload for webhooks.
    /// </summary>
    public class WebhookEventHubPayload
    {
        public override string ToString()
        {
            // Fields are joined as name-value pairs, each ending in a semicolon. A null WasIo or
            // SequenceIdentifier prints as empty, as in "WasIo: ;", and true prints as "True".
            return $"EventType: {EventType.ToString()};" +
                   $"IndexOfCurrentStep: {IndexOfCurrentStep};" +
                   $"WasIo: {WasIo};" +
                   $"BarcodeOfPart: {BarcodeOfPart};" +
                   $"SequenceIdentifier: {SequenceIdentifier};";
        }

        public WebhookEventTypes EventType { get; set; }

        public int IndexOfCurrentStep { get; set; }

        public bool? WasIo { get; set; }

        public string BarcodeOfPart { get; set; }

        public int? SequenceIdentifier { get; set; }

    }
}
