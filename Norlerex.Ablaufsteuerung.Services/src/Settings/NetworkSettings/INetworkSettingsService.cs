/*
 * Declares reading and saving the network setting. The Post-tagged save takes a NetworkSetting,
 * and an untagged overload takes the same setting as a string.
 */
using System.Threading.Tasks;
using Norlerex.Ablaufsteuerung.Services.Hardware.Settings.NetworkSettings.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.CustomAttributes;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.NetworkSettings
{
    [ApiPath("/settings/network")]
    public interface INetworkSettingsService
    {
        [ApiMethod(ApiMethod.Get)]
        Task<NetworkSetting> GetNetworkSetting();

        [ApiMethod(ApiMethod.Post)]
        Task SaveNetworkSetting(NetworkSetting networkSetting);

        Task SaveNetworkSetting(string networkSetting);
    }
}
