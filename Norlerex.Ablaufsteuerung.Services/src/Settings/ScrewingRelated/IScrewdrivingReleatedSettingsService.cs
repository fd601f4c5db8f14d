/*
 * Declares reading and saving the screwing-related setting. Get returns ScrewingRelatedSetting,
 * the Post-tagged save takes that model, and an untagged overload takes the setting as a string;
 * both saves return a Task with no result.
 */
using System.Threading.Tasks;
using Norlerex.Ablaufsteuerung.Services.Hardware.Settings.ScrewingRelated.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.CustomAttributes;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.ScrewingRelated
{
    [ApiPath("/settings/screwingrelated")]
    public interface IScrewdrivingReleatedSettingsService
    {
        [ApiMethod(ApiMethod.Get)]
        Task<ScrewingRelatedSetting> GetScrewingRelatedSetting();

        [ApiMethod(ApiMethod.Post)]
        Task SaveScrewingRelatedSetting(ScrewingRelatedSetting screwingRelatedSetting);

        Task SaveScrewingRelatedSetting(string screwingRelatedSetting);
    }
}
