/*
 * Exposes settable WAN and HTTP access flags and fetches the security settings asynchronously.
 */
using System.Threading.Tasks;
using Norlerex.Smart.Services.Hardware.Settings.SecuritySettings.Model;

namespace Norlerex.Smart.Website.Infrastructure.Hub
{
  public interface ISecurityPermissionProvider
  {
    bool IsWanAccessAllowed { get; set; }
    bool IsHttpAccessAllowed { get; set; }

    Task<SecuritySettings> GetSecuritySettings();
  }
}
