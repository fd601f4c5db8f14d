/*
 * Keeps the website's cached settings in step with messages pushed over a websocket. Connect
 * registers HandlePayload before opening the connection, so the handler is already in place when
 * messages begin arriving. HandlePayload dispatches on MessageType. Security settings overwrite
 * the WAN and HTTP flags on the permission provider that request handling reads. General settings
 * replace the cached GeneralSetting and switch the UI language when it changed. Payloads of any
 * other type are ignored.
 */
using Norlerex.Ablaufsteuerung.Services.Websocket;
using Norlerex.Core.Base.Utilitites.Extensions;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Smart.Services.Hardware.Settings.GeneralSettings.Model;
using Norlerex.Smart.Services.Hardware.Settings.SecuritySettings.Model;
using Norlerex.Smart.Services.Infrastructure;
using Norlerex.Smart.Website.Infrastructure.Internationalisation;
using System;
using System.Threading.Tasks;

namespace Norlerex.Smart.Website.Infrastructure.Hub
{
    public sealed class DataHubConnector : IDataHubConnector
    {
        private readonly ISecurityPermissionProvider WanAccessPermissionProvider;

        private readonly ITranslationService TranslationService;

        private readonly IGeneralSettingsProvider GeneralSettingsProvider;

        private readonly AstWebSocketClient WebSocketClient;

        public DataHubConnector(ITranslationService translationService, ISecurityPermissionProvider wanAccessPermissionProvider, IGeneralSettingsProvider generalSettingsProvider, AstWebSocketClient webSocketClient)
        {
            TranslationService = translationService;
            WanAccessPermissionProvider = wanAccessPermissionProvider;
            GeneralSettingsProvider = generalSettingsProvider;
            WebSocketClient = webSocketClient;
        }

        public async Task Connect()
        {
            // Registration must precede Connect. Otherwise payloads received between connecting
            // and registering would have no observer.
            WebSocketClient.RegisterObserver(HandlePayload);
            await WebSocketClient.Connect();
        }

        private Task HandlePayload(DataHubPayload payload)
        {
            if (payload.MessageType == HubDiscriminators.SecuritySettings)
            {
                // The content is deserialized into the model matching the discriminator. The two
                // checks are independent, and each handles its own type.
                var settings = JsonHelper.DeserializePayloadContent<SecuritySettings>(payload.Content);
                SetPermission(settings);
            }

            if (payload.MessageType == HubDiscriminators.GeneralSettings)
            {
                var settings = JsonHelper.DeserializePayloadContent<GeneralSetting>(payload.Content);
                SettingsChanged(settings);
            }

            // All work is synchronous, so the handler returns an already completed task to satisfy
            // the observer signature.
            return Task.FromResult(0);
        }

        private void SettingsChanged(GeneralSetting setting)
        {
            // The cache is updated before the language check. Readers of GetGeneralSetting then
            // see the new setting even when the language is unchanged.
            GeneralSettingsProvider.CacheGeneralSettings(setting);
            // The comparison ignores case, so a setting of "DE" against a current "de" does not
            // trigger a language switch.
            if (!setting.SystemLanguage.IsTheSameIgnoreCase(TranslationService.CurrentLanguage))
            {
                // Both the translation service and LanguageSetter receive the new language,
                // keeping the two in agreement.
                TranslationService.ChangeLanguage(setting.SystemLanguage);
                LanguageSetter.SetLanguage(setting.SystemLanguage);
            }
        }

        private void SetPermission(SecuritySettings settings)
        {
            // These assignments overwrite whatever SecurityPermissionProvider loaded at start-up.
            // The most recent pushed message wins.
            WanAccessPermissionProvider.IsHttpAccessAllowed = settings.AllowHttpRequests;
            WanAccessPermissionProvider.IsWanAccessAllowed = settings.AllowNetworkRequestsFromWan;
        }
    }
}
