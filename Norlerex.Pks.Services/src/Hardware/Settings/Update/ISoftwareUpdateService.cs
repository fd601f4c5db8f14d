/*
 * Declares reading and saving one SoftwareUpdate object, while its status is queried through a
 * separate service.
 */
using System.Threading.Tasks;
using Norlerex.Pks.Services.Hardware.Settings.Update.Model;

namespace Norlerex.Pks.Services.Hardware.Settings.Update
{
    public interface ISoftwareUpdateService
    {
        Task<SoftwareUpdate> GetSoftwareUpdate();
        Task SaveSoftwareUpdate(SoftwareUpdate networkSetting);
    }
}
