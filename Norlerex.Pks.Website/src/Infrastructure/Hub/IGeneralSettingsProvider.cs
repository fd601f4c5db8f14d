using System.Threading.Tasks;
using Norlerex.Pks.Services.Hardware.Settings.GeneralSettings.Model;

namespace Norlerex.Pks.Website.Infrastructure.Hub
{
  public interface IGeneralSettingsProvider
  {
    Task<GeneralSetting> GetGeneralSetting();
    void CacheGeneralSettings(GeneralSetting setting);
  }
}
