/*
 * Serves the MQTT settings over HTTP. GET turns the stored entity into a model and adds the device
 * serial number from the type plate and the live MQTT connection state. POST audits the
 * differences, copies the request onto the loaded entity and saves it through
 * IMqttSettingServiceDb. The entity that POST changes is the one the service returns, which the
 * shown service also keeps as its cache.
 */
using Norlerex.Pks.Services.Hardware.Settings.Industry40.Mqtt.Model;
using Norlerex.Pks.WebApi.Domain.Internal.TypePlates.Storage;
using Norlerex.Pks.WebApi.Domain.Audit.Storage.Create.Mapping;
using Norlerex.Pks.WebApi.Domain.Settings.Industry40.Mqtt.Storage.Services;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Norlerex.Pks.WebApi.Infrastructure.Communication.Mqtt;
using Norlerex.Pks.Services.Hardware.Internal.TypePlates;

namespace Norlerex.Pks.WebApi.Domain.Settings.Industry40.Mqtt.Api
{
    [ApiController]
    [Route("/api/v1.0/settings/industry40/mqtt")]
    public sealed class MqttSettingController : ControllerBase
    {
        private readonly IMqttSettingServiceDb MqttSettingServiceDb;
        private readonly IApiAuditingService AuditingService;
        private readonly TypePlateStorage TypePlateStorage;
        private readonly CommunicationMainControl CommunicationMainControl;

        public MqttSettingController(IMqttSettingServiceDb mqttSettingsServiceDb, IApiAuditingService auditingService, TypePlateStorage typePlateStorage, CommunicationMainControl communicationMainControl)
        {
            MqttSettingServiceDb = mqttSettingsServiceDb;
            AuditingService = auditingService;
            TypePlateStorage = typePlateStorage;
            CommunicationMainControl = communicationMainControl;
        }

        [HttpGet]
        public IActionResult Get()
        {
            // GetModelFromMqttSettingDb builds a new MqttSetting, so setting the serial number and
            // state info below does not change the stored entity.
            var viewModel = MqttSettingServiceDb.GetMqttSetting().GetModelFromMqttSettingDb();
            TypePlate typePlate = TypePlateStorage.Get();
            viewModel.SerialNumberOfDevice = typePlate.SerialNumber;
            // Replaces the empty MqttStateInfo that GetModelFromMqttSettingDb puts in the model
            // with the current connection state.
            viewModel.MqttStateInfo = CommunicationMainControl.GetCurrentStateInfo();

            return Ok(viewModel);
        }

        [HttpPost]
        public IActionResult Post(MqttSetting viewModel)
        {
            var dbItem = MqttSettingServiceDb.GetMqttSetting();
            // The old-value model must be built before MapProperties overwrites dbItem; otherwise
            // the audit would compare the new values with themselves.
            AuditingService.AuditChanges(dbItem.GetModelFromMqttSettingDb(), viewModel);
            // Keeps dbItem's MqttSettingsId, which SaveMqttSetting uses in its WHERE clause to
            // update the same row.
            dbItem.MapProperties(viewModel);
            MqttSettingServiceDb.SaveMqttSetting(dbItem);
            return Ok();
        }
    }
}
