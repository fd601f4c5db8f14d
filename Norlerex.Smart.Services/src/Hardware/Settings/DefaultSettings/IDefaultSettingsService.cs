/*
 * Contract with one call that restores the default settings and returns nothing.
 */
using System.Threading.Tasks;

namespace Norlerex.Smart.Services.Hardware.Settings.DefaultSettings;

public interface IDefaultSettingsService
{
    Task RestoreDefaultSettings();
}
