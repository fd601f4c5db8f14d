/*
 * Declares reading and saving one AstSetting object, and the save takes the whole object.
 */
using System.Threading.Tasks;
using Norlerex.Pks.Services.Hardware.Settings.AstSettings.Model;

namespace Norlerex.Pks.Services.Hardware.Settings.AstSettings
{
    public interface IAstSettingService
    {
        Task<AstSetting> GetAstSettings();
        Task SaveAstSettings(AstSetting setting);
    }
}
