/*
 * Declares reading and saving the analog sensor setting. The Post-tagged save takes the model,
 * while an overload taking a string carries no API attribute; both return a Task with no result.
 */
using System.Threading.Tasks;
using Norlerex.Ablaufsteuerung.Services.Hardware.Settings.AnalogSensorSettings.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.CustomAttributes;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.AnalogSensorSettings
{
    [ApiPath("/settings/analogsensor")]
    public interface IAnalogSensorSettingsService
    {
        [ApiMethod(ApiMethod.Get)]
        Task<AnalogSensorSetting> GetAnalogSensorSettings();

        [ApiMethod(ApiMethod.Post)]
        Task SaveAnalogSensorSettings(AnalogSensorSetting analogSensorSetting);

        Task SaveAnalogSensorSettings(string analogSensorSetting);
    }
}
