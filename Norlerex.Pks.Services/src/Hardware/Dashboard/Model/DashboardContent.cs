/*
 * Carries the dashboard counters together with the system data items shown with them.
 */
using System.Collections.Generic;
using Norlerex.Pks.Services.Hardware.SystemOverview.SystemData.Model;

namespace Norlerex.Pks.Services.Hardware.Dashboard.Model
{
    public sealed class DashboardContent
    {
        public int SystemMessagesToday { get; set; }
        public int SystemMessagesLastSevenDays { get; set; }
        public int InstalledExtensions { get; set; }
        public int TotalAvailableExtensions { get; set; }
        /// <summary>
        /// Starts as an empty list, so a newly constructed instance can be enumerated without a
        /// null check.
        /// </summary>
        public List<SystemDataItem> SystemData { get; set; } = new List<SystemDataItem>();
    }
}
