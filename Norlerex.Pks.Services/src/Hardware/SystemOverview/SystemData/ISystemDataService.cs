/*
 * Declares loading system data as a list of SystemDataItem, the same item type that
 * DashboardContent carries.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Norlerex.Pks.Services.Hardware.SystemOverview.SystemData.Model;

namespace Norlerex.Pks.Services.Hardware.SystemOverview.SystemData
{
    public interface ISystemDataService
    {
        Task<List<SystemDataItem>> LoadSystemDataList();
    }
}
