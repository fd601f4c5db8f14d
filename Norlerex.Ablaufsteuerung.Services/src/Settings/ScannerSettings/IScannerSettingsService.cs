/*
 * Declares reading and saving the scanner setting. The save tagged Post takes a ScannerSetting,
 * while the overload taking a string carries no API attribute.
 */
using System.Threading.Tasks;
using Norlerex.Ablaufsteuerung.Services.Hardware.Settings.ScannerSettings.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.CustomAttributes;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.ScannerSettings
{
    [ApiPath("/settings/scanner")]
    public interface IScannerSettingsService
    {
        [ApiMethod(ApiMethod.Get)]
        Task<ScannerSetting> GetScannerSetting();

        [ApiMethod(ApiMethod.Post)]
        Task SaveScannerSetting(ScannerSetting scannerSetting);

        Task SaveScannerSetting(string scannerSetting);
    }
}
