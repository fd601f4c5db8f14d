/*
 * Declares one parameterless call that restores the default settings.
 */
using System.Threading.Tasks;

namespace Norlerex.Pks.Services.Hardware.Settings.DefaultSettings
{
    public interface IDefaultSettingsService
    {
        Task RestoreDefaultSettings();
    }
}
