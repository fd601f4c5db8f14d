/*
 * Declares two services. The first reads and saves fieldbus settings, with a Post-tagged save
 * taking the model and an untagged overload taking a string. The second reads the fieldbus status
 * under its own path.
 */
using System.Threading.Tasks;
using Norlerex.Ablaufsteuerung.Services.Hardware.Settings.Fieldbus.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.CustomAttributes;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.Fieldbus
{
    [ApiPath("/settings/fieldbus")]
    public interface IFieldbusSettingsService
    {
        [ApiMethod(ApiMethod.Get)]
        Task<FieldbusSettings> GetFieldbusSettings();

        [ApiMethod(ApiMethod.Post)]
        Task SaveFieldbusSettings(FieldbusSettings networkSetting);

        Task SaveFieldbusSettings(string networkSetting);
    }

    [ApiPath("/settings/fieldbusstatus")]
    public interface IFieldbusStatusService
    {
        [ApiMethod(ApiMethod.Get)]
        Task<FieldbusStatus> GetFieldbusStatus();
    }
}
