/*
 * Declares reading and saving the date and time setting. Get returns the model, a Post-tagged save
 * takes the model, and an untagged overload takes the setting as a string.
 */
using System.Threading.Tasks;
using Norlerex.Ablaufsteuerung.Services.Hardware.Settings.DateTimeSettings.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.CustomAttributes;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.DateTimeSettings
{
    [ApiPath("/settings/datetime")]
    public interface IDateTimeSettingsService
    {
        [ApiMethod(ApiMethod.Get)]
        Task<DateTimeSetting> GetDateTimeSetting();

        [ApiMethod(ApiMethod.Post)]
        Task SaveDateTimeSetting(DateTimeSetting dateTimeSetting);

        Task SaveDateTimeSetting(string dateTimeSetting);
    }
}
