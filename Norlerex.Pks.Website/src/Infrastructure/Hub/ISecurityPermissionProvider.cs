using System.Threading.Tasks;
using Norlerex.Pks.Services.Hardware.Settings.SecuritySettings.Model;

namespace Norlerex.Pks.Website.Infrastructure.Hub
{
  public interface ISecurityPermissionProvider
  {
    bool IsWanAccessAllowed { get; set; }
    bool IsHttpAccessAllowed { get; set; }

    Task<SecuritySettings> GetSecuritySettings();
  }
}
