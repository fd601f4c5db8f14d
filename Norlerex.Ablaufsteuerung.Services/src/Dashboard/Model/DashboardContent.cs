/*
 * Holds the dashboard data that the service deserializes from the gateway response: system and
 * tool data lists, system message counts for today and the last seven days, and installed versus
 * available extension counts. It has no logic, and both lists have no default, so they are null
 * until assigned.
 */
using System.Collections.Generic;
using Norlerex.Ablaufsteuerung.Services.Hardware.SystemOverview.SystemData.Model;
using Norlerex.Ablaufsteuerung.Services.Hardware.SystemOverview.ToolData.Model;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Dashboard.Model
{
    public sealed class DashboardContent
    {
        public List<SystemDataItem> SystemData { get; set; }
        public List<ToolDataItem> ToolData { get; set; }
        public int SystemMessagesToday { get; set; }
        public int SystemMessagesLastSevenDays { get; set; }
        public int InstalledExtensions { get; set; }
        public int TotalAvailableExtensions { get; set; }
    }
}
