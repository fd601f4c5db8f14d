/*
 * Declares reading the software update settings and saving them either as a SoftwareUpdate object
 * or as a string.
 */
using System.Threading.Tasks;
using Norlerex.Ablaufsteuerung.Services.Hardware.Settings.Update.Model;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.Update
{
    public interface ISoftwareUpdateService
    {
        Task<SoftwareUpdate> GetSoftwareUpdate();
        Task SaveSoftwareUpdate(SoftwareUpdate softwareUpdate);
        Task SaveSoftwareUpdate(string softwareUpdate);
    }
}
