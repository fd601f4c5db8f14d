/*
 * Groups the date-time settings service and the screwdriving-related settings service of one AST
 * device. The constructor builds both from the same read gateway, read-write gateway and
 * configuration service, and exposes them as read-only properties. The arguments are nullable and
 * are passed through without checks.
 */
using Norlerex.Ablaufsteuerung.Services.Hardware.Settings.DateTimeSettings;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Configuration;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Smart.WebApi.OpcUa.Objects.Devices.Norlerex.Ast.Model.Settings.ScrewdrivingRelated;

namespace Norlerex.Smart.WebApi.OpcUa.Objects.Devices.Norlerex.Ast.Model.Settings;

public class AstDeviceSettings
{
    public AstDeviceSettings(IReadableApiGateway? readableApiGateway, IReadWriteApiGateway? readWriteApiGateway, IConfigurationService? configuration)
    {
        DateTime = new DateTimeSettingsService(readableApiGateway, readWriteApiGateway, configuration);
        ScrewdrivingRelated = new ScrewdrivingRelatedSettingServiceSmart(readableApiGateway, readWriteApiGateway, configuration);
    }
    public DateTimeSettingsService DateTime { get; }
    public ScrewdrivingRelatedSettingServiceSmart ScrewdrivingRelated { get; }
}
