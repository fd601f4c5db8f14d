/*
 * Connects a stored webhook setting to the settings form. The setting constructor copies the
 * fields and flattened secret. It then lists every value of EventsForWebhooks and builds a
 * dictionary marking which of them are selected, one checkbox per event. On save, ToWebhookSetting
 * first rebuilds SelectionOfEvents from that dictionary, so the checkboxes and not the bound list
 * decide which events are stored.
 */
using Norlerex.Mvc.Core.Extensions.HtmlHelper;
using Norlerex.Mvc.Core.Extensions.HtmlHelper.Model;
using Norlerex.Pks.Services.Hardware.Settings.Industry40.Webhook.Model;
using Norlerex.Pks.Website.Infrastructure.Internationalisation;
using System.Collections.Generic;

namespace Norlerex.Pks.Website.Areas.Settings.Industry40.Webhook
{
    public class WebhookViewModel
    {
        /// <summary>
        /// This constructor is used for model binding. It leaves every field, SelectedEventsDict
        /// included, to be filled from the posted form.
        /// </summary>
        public WebhookViewModel()
        {
            ShowAuditButtonInfo = new ModalIconButtonInfo(content: "AuditModalButtonLabel", buttonType: ButtonType.Info, iconName: string.Empty, dataTarget: "AuditModal");
        }

        /// <summary>
        /// webhookSetting, its Secret and its SelectionOfEvents must not be null, since each is
        /// dereferenced or searched here.
        /// </summary>
        public WebhookViewModel(WebhookSetting webhookSetting)
        {
            ShowAuditButtonInfo = new ModalIconButtonInfo(content: "AuditModalButtonLabel", buttonType: ButtonType.Info, iconName: string.Empty, dataTarget: "AuditModal");

            IsActive = webhookSetting.IsActive;
            PayloadUrl = webhookSetting.PayloadUrl;
            TrustSelfSignedCertificates = webhookSetting.TrustSelfSignedCertificates;
            SecretUsername = webhookSetting.Secret.Username;
            SecretPassword = webhookSetting.Secret.Password;
            SecretApiToken = webhookSetting.Secret.ApiToken;
            SelectionOfEvents = webhookSetting.SelectionOfEvents;
            // The order matters: GetSelectedEventsDict reads both AllSelectableEvents and
            // SelectionOfEvents, so both must be assigned before the next line.
            AllSelectableEvents = GetEnumList<EventsForWebhooks>();
            SelectedEventsDict = GetSelectedEventsDict();
        }

        public ModalIconButtonInfo ShowAuditButtonInfo { get; set; }

        [LocalizedDisplayName("WebhookIsActive")]
        public bool IsActive { get; set; }

        [LocalizedDisplayName("WebhookPayloadUrl")]
        public string PayloadUrl { get; set; }

        [LocalizedDisplayName("WebhookTrustSelfSignedCertificates")]
        public bool TrustSelfSignedCertificates { get; set; }

        [LocalizedDisplayName("WebhookSecretUsername")]
        public string SecretUsername { get; set; }

        [LocalizedDisplayName("WebhookSecretPassword")]
        public string SecretPassword { get; set; }

        [LocalizedDisplayName("WebhookSecretApiToken")]
        public string SecretApiToken { get; set; }

        [LocalizedDisplayName("WebhookSelectionOfEvents")]
        public List<EventsForWebhooks> SelectionOfEvents { get; set; }

        public List<EventsForWebhooks> AllSelectableEvents { get; set; }

        public Dictionary<EventsForWebhooks, bool> SelectedEventsDict { get; set; }

        public WebhookSetting ToWebhookSetting()
        {
            // Without this step, a list that the form posted separately would be saved, and it
            // could disagree with the ticked checkboxes.
            SynchronizeSelectionOfEventsAndSelectedEventsDict();

            return new WebhookSetting
            {
                IsActive = IsActive,
                PayloadUrl = PayloadUrl,
                TrustSelfSignedCertificates = TrustSelfSignedCertificates,
                Secret = new WebhooksSecret
                {
                    Username = SecretUsername,
                    Password = SecretPassword,
                    ApiToken = SecretApiToken
                },
                SelectionOfEvents = SelectionOfEvents
            };
        }

        /// <summary>
        /// SelectedEventsDict must not be null. Example: with {A: true, B: false, C: true},
        /// SelectionOfEvents becomes [A, C], in dictionary enumeration order. If every entry is
        /// false, the list is empty.
        /// </summary>
        public void SynchronizeSelectionOfEventsAndSelectedEventsDict()
        {
            var events = new List<EventsForWebhooks>();
            foreach(var item in SelectedEventsDict)
            {
                if(item.Value)
                {
                    events.Add(item.Key);
                }
            }
            SelectionOfEvents = events;
        }

        public List<T> GetEnumList<T>()
        {
            // Enum.GetValues returns an array whose runtime type is the enum's own, which makes
            // the cast to T[] valid. A T that is not an enum type throws ArgumentException.
            var enumValueArray = (T[])(System.Enum.GetValues(typeof(T)));
            return new List<T>(enumValueArray);
        }

        /// <summary>
        /// There is one entry per selectable event, so every event gets a key even when unselected.
        /// Example: with all events [A, B, C] and selection [B], the result is {A: false, B: true,
        /// C: false}.
        /// </summary>
        public Dictionary<EventsForWebhooks, bool> GetSelectedEventsDict()
        {
            var dict = new Dictionary<EventsForWebhooks, bool>();
            foreach (var item in AllSelectableEvents)
            {
                if (SelectionOfEvents.Contains(item))
                {
                    dict.Add(item, true);
                }
                else
                {
                    dict.Add(item, false);
                }
            }

            return dict;
        }
    }
}
