/*
 * Declares a read-only query for the SoftwareUpdateStatus, with no matching save.
 */
using System.Threading.Tasks;
using Norlerex.Pks.Services.Hardware.Settings.Update.Model;

namespace Norlerex.Pks.Services.Hardware.Settings.Update
{
    public interface ISoftwareUpdateStatusService
    {
        Task<SoftwareUpdateStatus> GetSoftwareUpdateStatus();
    }
}
