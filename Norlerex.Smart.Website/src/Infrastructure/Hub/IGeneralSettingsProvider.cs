/*
 * Supplies the general settings asynchronously and lets callers place a given setting in its
 * cache.
 */
using System.Threading.Tasks;
using Norlerex.Smart.Services.Hardware.Settings.GeneralSettings.Model;

namespace Norlerex.Smart.Website.Infrastructure.Hub
{
  public interface IGeneralSettingsProvider
  {
    Task<GeneralSetting> GetGeneralSetting();
    void CacheGeneralSettings(GeneralSetting setting);
  }
}
