/*
 * Declares reading and saving tool settings under /settings/tool. The typed pair is tagged Get and
 * Post, while the string overload of SaveToolSettings carries no ApiMethod tag.
 */
using System.Threading.Tasks;
using Norlerex.Ablaufsteuerung.Services.Hardware.Settings.ToolSettings.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.CustomAttributes;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.ToolSettings
{
    [ApiPath("/settings/tool")]
    public interface IToolSettingsService
    {
        [ApiMethod(ApiMethod.Get)]
        Task<ToolSetting> GetToolSettings();

        [ApiMethod(ApiMethod.Post)]
        Task SaveToolSettings(ToolSetting toolSetting);

        Task SaveToolSettings(string toolSetting);
    }
}
