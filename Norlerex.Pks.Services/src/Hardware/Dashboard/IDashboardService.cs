/*
 * Declares one asynchronous call that returns the dashboard content.
 */
using System.Threading.Tasks;
using Norlerex.Pks.Services.Hardware.Dashboard.Model;

namespace Norlerex.Pks.Services.Hardware.Dashboard
{
    public interface IDashboardService
    {
        Task<DashboardContent> LoadDashboard();
    }
}
