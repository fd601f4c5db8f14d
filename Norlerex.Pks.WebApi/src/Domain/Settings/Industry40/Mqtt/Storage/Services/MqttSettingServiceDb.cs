/*
 * Loads and saves the single MQTT settings row through IDataAccess and keeps the last loaded or
 * saved entity in a static cache. GetMqttSetting queries the database only while that cache is
 * null. SaveMqttSetting writes the row, replaces the cache with the saved object and publishes a
 * MqttSettingsChangedEvent on a background task.
 */
using Norlerex.Core.Base.Crosscutting.Events;
using Norlerex.Pks.WebApi.Domain.Settings.Industry40.Mqtt.Storage.Events;
using Norlerex.Pks.WebApi.Infrastructure.Database.Access;
using System.Threading.Tasks;

namespace Norlerex.Pks.WebApi.Domain.Settings.Industry40.Mqtt.Storage.Services
{
    public sealed class MqttSettingServiceDb : IMqttSettingServiceDb
    {
        private readonly IEventPublisher EventPublisher;
        private readonly IDataAccess DataAccess;
        /// <summary>
        /// Static, so the cache is shared by every instance of this service. Callers get this same
        /// object, and any changes they make to it are seen by later reads even before a save.
        /// </summary>
        private static MqttSettingDb InDatabaseItem;

        public MqttSettingServiceDb(IEventPublisher eventPublisher, IDataAccess dataAccess)
        {
            EventPublisher = eventPublisher;
            DataAccess = dataAccess;
        }

        public MqttSettingDb GetMqttSetting()
        {

            if (InDatabaseItem != null)
            {
                return InDatabaseItem;
            }

            // LIMIT 1 takes the first row the query returns. If FirstOrDefault returns null,
            // nothing is cached and the next call queries again.
            InDatabaseItem = DataAccess.FirstOrDefault<MqttSettingDb>(@"Select * from MqttSettingsDb LIMIT 1");
            return InDatabaseItem;
        }

        public void SaveMqttSetting(MqttSettingDb mqttSettingDb)
        {
            // Matches the row by MqttSettingsId, so the entity needs the id of an existing row. If
            // no row matches, the cache and the event below still change.
            DataAccess.Execute(@"Update MqttSettingsDb SET IsEnabled = @IsEnabled, Username = @Username,
                                Password =@Password, BrokerUrl = @BrokerUrl, BrokerPort = @BrokerPort,
                               CockpitCustomerArea =@CockpitCustomerArea, EnableSsl = @EnableSsl,
                                AcceptSelfSignedCertificates =@AcceptSelfSignedCertificates,
                                ConnectionErrorHandling = @ConnectionErrorHandling where MqttSettingsId = @MqttSettingsId",
                        new { mqttSettingDb.IsEnabled, mqttSettingDb.Username, mqttSettingDb.Password, mqttSettingDb.BrokerUrl, mqttSettingDb.BrokerPort, mqttSettingDb.CockpitCustomerArea, mqttSettingDb.EnableSsl, mqttSettingDb.AcceptSelfSignedCertificates, mqttSettingDb.ConnectionErrorHandling, mqttSettingDb.MqttSettingsId });

            InDatabaseItem = mqttSettingDb;

            var mqttSettingsChangedEvent = new MqttSettingsChangedEvent(mqttSettingDb);
            // Task.Run publishes on a thread-pool thread, so the save returns without waiting for
            // subscribers, and their exceptions do not reach the caller.
            Task.Run(() => EventPublisher.Publish(mqttSettingsChangedEvent));
        }
    }
}
