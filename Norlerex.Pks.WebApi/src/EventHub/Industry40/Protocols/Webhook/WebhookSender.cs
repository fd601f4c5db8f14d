/*
 * Posts process events as JSON to a configured webhook URL. Each sequence method builds a
 * WebhookEventHubPayload from the ProcessModel, tags it with its event type, and sends it only if
 * the event selection contains All or that event. SendPayload then sends nothing unless the
 * webhook is active. Otherwise it picks a client with or without the certificate handler, sets the
 * Authorization header and posts. The setting is static and shared: the first constructor loads
 * it, and WebhookSettingsChangedEvent replaces it.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Norlerex.Core.Base.Crosscutting.Events;
using Norlerex.Core.Base.DataAccess.Network.Http;
using Norlerex.Domain.Models.Topics.ProcessMessages.ScrewdrivingResults;
using Norlerex.Pks.Services.Hardware.Settings.Industry40.Webhook.Model;
using Norlerex.Pks.WebApi.Domain.Settings.Industry40.Webhook.Storage.Events;
using Norlerex.Pks.WebApi.Domain.Settings.Industry40.Webhook.Storage.Services;
using Norlerex.Pks.WebApi.EventHub.Industry40.Protocols.Webhook.Payload;
using Norlerex.Pks.WebApi.Infrastructure.Communication.Http;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model.Process;

namespace Norlerex.Pks.WebApi.EventHub.Industry40.Protocols.Webhook
{
    /// <summary>
    ///     Implements the industry40 numbers sender, which sends industry 40 values via Json to a url.
    /// </summary>
    public class WebhookSender : IIndustry40ProtocolSender, IEventConsumer<WebhookSettingsChangedEvent>
    {
        private readonly IDefaultHttpClientFactory ClientFactory;
        private readonly IWebhookSettingServiceDb WebhookSettingServiceDb;
        /// <summary>
        /// Built once per instance in the constructor and handed to the client factory only when
        /// self-signed certificates are trusted.
        /// </summary>
        private readonly HttpClientHandler HttpHandler;

        /// <summary>
        /// Static and shared by all instances. The send path reads it afresh at each step rather
        /// than once per send.
        /// </summary>
        public static WebhookSetting WebhookSetting { get; set; }

        /// <summary>
        ///     Initializes a new instance of the <see cref="WebhookSender" />.
        /// </summary>
        /// <param name="clientFactory">factory for http clients.</param>
        /// <param name="webhookSettingServiceDb"> getting webhook settings from database.</param>
        public WebhookSender(IDefaultHttpClientFactory clientFactory, IWebhookSettingServiceDb webhookSettingServiceDb)
        {
            ClientFactory = clientFactory;
            WebhookSettingServiceDb = webhookSettingServiceDb;
            HttpHandler             = GetHttpClientHandler();

            // Only the first instance loads from the store, so a setting delivered by HandleEvent
            // survives the creation of later instances.
            if (WebhookSetting is null)
                WebhookSetting = WebhookSettingServiceDb.GetWebhookSetting().GetModelFromWebhookSettingDb();
        }
        /// <inheritdoc />
        public async Task StartOfSequence(ProcessModel processModel)
        {
            WebhookEventHubPayload payload = GetPayLoadByModel(processModel);
            payload.EventType = WebhookEventTypes.StartOfSequence;

            // All overrides the individual choices. A selection of {All} or {StartOfSequence}
            // sends this event, while one holding only EndOfSequence does not.
            if(WebhookSetting.SelectionOfEvents.Contains(EventsForWebhooks.All))
                await SendPayload(payload);
            else
            {
                if(WebhookSetting.SelectionOfEvents.Contains(EventsForWebhooks.StartOfSequence))
                    await SendPayload(payload);
            }
        }

        /// <inheritdoc />
        public async Task EndOfSequence(ProcessModel processModel)
        {
            WebhookEventHubPayload payload = GetPayLoadByModel(processModel);
            payload.EventType = WebhookEventTypes.EndOfSequence;

            if(WebhookSetting.SelectionOfEvents.Contains(EventsForWebhooks.All))
                await SendPayload(payload);
            else
            {
                if(WebhookSetting.SelectionOfEvents.Contains(EventsForWebhooks.EndOfSequence))
                    await SendPayload(payload);
            }
        }

        /// <inheritdoc />
        public async Task NewPositionResult(ProcessModel processModel, bool wasIo)
        {
            WebhookEventHubPayload payload = GetPayLoadByModel(processModel);
            payload.WasIo = wasIo;
            // Only this event type fills WasIo; the other two leave it null, which ToString prints
            // as empty.
            payload.EventType = WebhookEventTypes.NewPositionResult;

            if(WebhookSetting.SelectionOfEvents.Contains(EventsForWebhooks.All))
                await SendPayload(payload);
            else
            {
                if(WebhookSetting.SelectionOfEvents.Contains(EventsForWebhooks.NewPositionResult))
                    await SendPayload(payload);
            }
        }
        /// <inheritdoc />
        public void HandleEvent(WebhookSettingsChangedEvent eventMessage)
        {
            // Swaps the shared setting, so every instance's next send uses the new URL,
            // credentials, event selection and active flag.
            WebhookSetting = eventMessage.ChangedItem.GetModelFromWebhookSettingDb();
        }

        /// <summary>
        /// A model with a null Sequence throws here, before the event filter is checked.
        /// </summary>
        private WebhookEventHubPayload GetPayLoadByModel(ProcessModel processModel)
        {
            var payload = new WebhookEventHubPayload();
            payload.BarcodeOfPart = processModel.BarcodeOfPart;
            payload.IndexOfCurrentStep = processModel.IndexOfCurrentStep;
            payload.SequenceIdentifier = processModel.Sequence.SequenceIdentifier;
            return payload;
        }
        /// <summary>
        ///     Sends a payload to an endpoint.
        /// </summary>
        private async Task SendPayload<T>(T payload)
        {
            // Both the event filter in the caller and this active flag must pass; an inactive
            // webhook sends nothing even for selected events.
            if(WebhookSetting.IsActive)
            {

                // Only this branch passes HttpHandler; the other calls the factory without a
                // handler.
                if(WebhookSetting.TrustSelfSignedCertificates)
                {
                    IHttpClient client = ClientFactory.GetDefaultHttpClient(HttpHandler);
                    await SetRequestHeaderThenSend(payload, client);
                }
                else
                {
                    IHttpClient client = ClientFactory.GetDefaultHttpClient();
                    await SetRequestHeaderThenSend(payload, client);
                }
            }
        }

        private async Task SetRequestHeaderThenSend<T>(T payload, IHttpClient client)
        {
            SetRequestHeader(client);
            await client.PostAsJsonAsync(WebhookSetting.PayloadUrl, payload);
        }

        private void SetRequestHeader(IHttpClient client)
        {
            // Cleared first, so a header set earlier on the same client object does not remain
            // when the current secret has different credentials or none.
            client.DefaultRequestHeaders.Clear();

            // The API token takes precedence: when a token is set, the username and password are
            // ignored. The token's ASCII bytes are Base64-encoded and sent in Authorization under
            // the scheme name X-API-Key.
            if(!string.IsNullOrEmpty(WebhookSetting.Secret.ApiToken))
            {
                var apiToken = Convert.ToBase64String(Encoding.ASCII.GetBytes(WebhookSetting.Secret.ApiToken));
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("X-API-Key", apiToken);
            }
            else if(!string.IsNullOrEmpty(WebhookSetting.Secret.Username) && !string.IsNullOrEmpty(WebhookSetting.Secret.Password))
            {
                // Both parts are required. For example, user "user" with password "pass" gives
                // "user:pass", which encodes to "dXNlcjpwYXNz"; ASCII encoding turns non-ASCII
                // characters into '?'. With neither a token nor both parts, no Authorization
                // header is sent.
                var basicAuthentication = Convert.ToBase64String(Encoding.ASCII.GetBytes(WebhookSetting.Secret.Username + ":" + WebhookSetting.Secret.Password));
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", basicAuthentication);
            }
        }

        /// <summary>
        ///     Gets the http client handler.
        /// </summary>
        /// <returns> the http client handler.</returns>
        private HttpClientHandler GetHttpClientHandler()
        {
            return new HttpClientHandler()
            {
                ServerCertificateCustomValidationCallback =
                (httpRequestMessage, cert, cetChain, policyErrors) =>
                {
                    // Accepts a certificate with no errors, or one whose only error is a chain
                    // error and whose issuer name equals its subject name. SslPolicyErrors is a
                    // flags value, so a chain error combined with a name mismatch matches neither
                    // case and is refused.
                    if(policyErrors == System.Net.Security.SslPolicyErrors.None)
                        return true;
                    else if(policyErrors == System.Net.Security.SslPolicyErrors.RemoteCertificateChainErrors)
                        return cert.IssuerName.Name == cert.SubjectName.Name;
                    else
                        return false;
                }
            };
        }

        /// <inheritdoc />
        public async Task FinalResultAdditonal(FinalResultAdditional finalResultAdditional) => await Task.CompletedTask;
    }
}
