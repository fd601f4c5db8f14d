/*
 * Contract with a single call that loads the whole dashboard content.
 */
using System.Threading.Tasks;
using Norlerex.Smart.Services.Hardware.Dashboard.Model;

namespace Norlerex.Smart.Services.Hardware.Dashboard
{
    public interface IDashboardService
    {
        Task<DashboardContent> LoadDashboard();
    }
}
