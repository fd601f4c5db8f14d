/*
 * Keeps the website's cached settings in step with messages pushed over a websocket. Connect
 * registers HandlePayload with the AstWebSocketClient and opens the connection, and each payload
 * is then routed by its MessageType. Security settings update the flags on the
 * ISecurityPermissionProvider. General settings replace the cached GeneralSetting and switch the
 * UI language when it differs.
 */
using System;
using System.Threading.Tasks;
using Norlerex.Core.Base.Utilitites.Extensions;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Pks.Services.Hardware.Settings.GeneralSettings.Model;
using Norlerex.Pks.Services.Hardware.Settings.SecuritySettings.Model;
using Norlerex.Pks.Services.Infrastructure;
using Norlerex.Pks.Services.Websocket;
using Norlerex.Pks.Website.Infrastructure.Internationalisation;

namespace Norlerex.Pks.Website.Infrastructure.Hub
{
    public sealed class DataHubConnector : IDataHubConnector
    {
        private readonly ISecurityPermissionProvider WanAccessPermissionProvider;

        private readonly ITranslationService TranslationService;
        private readonly IGeneralSettingsProvider GeneralSettingsProvider;

        private readonly AstWebSocketClient WebSocketClient;

        public DataHubConnector(ITranslationService translationService, 
                                ISecurityPermissionProvider           wanAccessPermissionProvider, 
                                IGeneralSettingsProvider              generalSettingsProvider, 
                                AstWebSocketClient webSocketClient)
        {
            this.TranslationService = translationService;

            this.WanAccessPermissionProvider = wanAccessPermissionProvider;
            this.GeneralSettingsProvider = generalSettingsProvider;

            this.WebSocketClient = webSocketClient;
        }

        public async Task Connect()
        {
            // Registering before connecting puts the handler in place by the time the connection
            // opens.
            WebSocketClient.RegisterObserver(HandlePayload);
            await WebSocketClient.Connect();
        }

        private Task HandlePayload(DataHubPayload payload)
        {
            // MessageType is compared exactly and case-sensitively. Payloads with other types are
            // ignored, and the two checks are independent of each other.
            if (payload.MessageType == "/settings/security")
            {
                var securitySettings = JsonHelper.DeserializePayloadContent<SecuritySettings>(payload.Content);
                this.SetPermission(securitySettings);
            }

            if (payload.MessageType == "/settings/general")
            {
                var securitySettings = JsonHelper.DeserializePayloadContent<GeneralSetting>(payload.Content);
                this.SettingsChanged(securitySettings);
            }

            // All the work here is synchronous, so a completed task is returned.
            return Task.FromResult(0);
        }

        private void SettingsChanged(GeneralSetting setting)
        {
            this.GeneralSettingsProvider.CacheGeneralSettings(setting);

            // Language is switched only on a real change, ignoring case, so pushing DE while de is
            // current does nothing. On a change, both the translation service and LanguageSetter
            // get the new value.
            if (!setting.SystemLanguage.IsTheSameIgnoreCase(TranslationService.CurrentLanguage))
            {
                TranslationService.ChangeLanguage(setting.SystemLanguage);
                LanguageSetter.SetLanguage(setting.SystemLanguage);
            }
        }

        private void SetPermission(SecuritySettings settings)
        {
            // Written straight into the provider's properties, so code reading them sees the
            // pushed values without reloading anything.
            this.WanAccessPermissionProvider.IsHttpAccessAllowed = settings.AllowHttpRequests;
            this.WanAccessPermissionProvider.IsWanAccessAllowed = settings.AllowNetworkRequestsFromWan;
        }
    }
}
