/*
 * Reads and updates the single stored webhook settings row. It keeps the last row it read or saved
 * in a static field that every instance of the service shares. GetWebhookSetting answers from that
 * field once it is set, and queries the database only while the field is null. SaveWebhookSetting
 * writes the row, replaces the cached value with the saved object, and then publishes a change
 * event that carries it.
 */
using Norlerex.Core.Base.Crosscutting.Events;
using Norlerex.Pks.WebApi.Domain.Settings.Industry40.Webhook.Storage.Events;
using Norlerex.Pks.WebApi.Infrastructure.Database.Access;

namespace Norlerex.Pks.WebApi.Domain.Settings.Industry40.Webhook.Storage.Services
{
    /// <summary>
    /// Implementation of webhook settings specific operations using the data access layer.
    /// </summary>
    public sealed class WebhookSettingServiceDb : IWebhookSettingServiceDb
    {
        private readonly IEventPublisher EventPublisher;
        private readonly IDataAccess DataAccess;

        //caching
        static WebhookSettingDb InDatabaseItem;

        public WebhookSettingServiceDb(IEventPublisher eventPublisher,IDataAccess dataAccess)
        {
            EventPublisher = eventPublisher;
            DataAccess = dataAccess;
        }

        /// <summary>
        /// Only the first row is read, and while nothing has been cached each call goes back to the
        /// database.
        /// </summary>
        public WebhookSettingDb GetWebhookSetting()
        {
            if (InDatabaseItem != null)
                return InDatabaseItem;
            InDatabaseItem = DataAccess.FirstOrDefault<WebhookSettingDb>("Select * from WebhookSettingsDb LIMIT 1", null);
            return InDatabaseItem;
        }

        public void SaveWebhookSetting(WebhookSettingDb webhookSettingDb)
        {
            DataAccess.Execute(
                "Update WebhookSettingsDb SET IsActive = @IsActive, PayloadUrl = @PayloadUrl,TrustSelfSignedCertificates =@TrustSelfSignedCertificates,  SecretUsername = @SecretUsername,SecretPassword = @SecretPassword, SecretApiToken = @SecretApiToken,SelectionOfEvents = @SelectionOfEvents where WebhookSettingsId = @WebhookSettingsId",
                new
                {
                    webhookSettingDb.IsActive, webhookSettingDb.PayloadUrl, webhookSettingDb.TrustSelfSignedCertificates,
                    webhookSettingDb.SecretUsername,
                    webhookSettingDb.SecretPassword, webhookSettingDb.SecretApiToken, webhookSettingDb.SelectionOfEvents,
                    webhookSettingDb.WebhookSettingsId
                });
            
            // The cache now holds the caller's own instance, so later changes to that object are
            // also seen by GetWebhookSetting.
            InDatabaseItem = webhookSettingDb;
            
            var webhookSettingsChangedEvent = new WebhookSettingsChangedEvent(webhookSettingDb);
            EventPublisher.Publish(webhookSettingsChangedEvent);
        }
    }
}
