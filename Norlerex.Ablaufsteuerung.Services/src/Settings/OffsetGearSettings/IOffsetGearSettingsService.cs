/*
 * Declares reading and saving the offset gear setting. Get returns OffsetGearSetting, the
 * Post-tagged save takes that model, and an untagged overload takes a string; both saves return a
 * Task with no result.
 */
using System.Threading.Tasks;
using Norlerex.Ablaufsteuerung.Services.Hardware.Settings.OffsetGearSettings.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.CustomAttributes;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.OffsetGearSettings
{
    [ApiPath("/settings/offsetgear")]
    public interface IOffsetGearSettingsService
    {
        [ApiMethod(ApiMethod.Get)]
        Task<OffsetGearSetting> GetOffsetGearSettings();

        [ApiMethod(ApiMethod.Post)]
        Task SaveOffsetGearSettings(OffsetGearSetting offsetGearSetting);

        Task SaveOffsetGearSettings(string offsetGearSetting);
    }
}
