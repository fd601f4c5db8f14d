/*
 * Declares a single read of the software update status, with no API attributes.
 */
using System.Threading.Tasks;
using Norlerex.Ablaufsteuerung.Services.Hardware.Settings.Update.Model;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.Update
{
    public interface ISoftwareUpdateStatusService
    {
        Task<SoftwareUpdateStatus> GetSoftwareUpdateStatus();
    }
}
