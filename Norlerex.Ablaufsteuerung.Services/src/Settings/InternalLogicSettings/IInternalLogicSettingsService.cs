/*
 * Declares reading and saving the internal logic setting. Get returns InternalLogicSettingsModel,
 * the Post-tagged save takes that model, and an untagged overload accepts the setting as a string.
 */
using System.Threading.Tasks;
using Norlerex.Ablaufsteuerung.Services.Hardware.Settings.InternalLogicSettings.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.CustomAttributes;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.InternalLogicSettings
{
    [ApiPath("/settings/internallogic")]
    public interface IInternalLogicSettingsService
    {
        [ApiMethod(ApiMethod.Get)]
        Task<InternalLogicSettingsModel> GetInternalLogicSetting();

        [ApiMethod(ApiMethod.Post)]
        Task SaveInternalLogicSetting(InternalLogicSettingsModel internalLogicSetting);

        Task SaveInternalLogicSetting(string internalLogicSetting);
    }
}
