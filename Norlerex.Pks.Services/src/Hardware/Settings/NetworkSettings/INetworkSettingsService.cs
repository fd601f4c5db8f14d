/*
 * Declares reading and saving the NetworkSetting as one object asynchronously.
 */
using System.Threading.Tasks;
using Norlerex.Pks.Services.Hardware.Settings.NetworkSettings.Model;

namespace Norlerex.Pks.Services.Hardware.Settings.NetworkSettings
{
    public interface INetworkSettingsService
    {
        Task<NetworkSetting> GetNetworkSetting();
        Task SaveNetworkSetting(NetworkSetting networkSetting);
    }
}
