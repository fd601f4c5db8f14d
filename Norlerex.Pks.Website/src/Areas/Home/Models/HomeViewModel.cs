/*
 * Flattens the service-layer DashboardContent into a page model for the home dashboard. It copies
 * the four counters and converts each system data entry into the website's SystemDataItem.
 */
using System.Collections.Generic;
using Norlerex.Pks.Services.Hardware.Dashboard.Model;

namespace Norlerex.Pks.Website.Areas.Home.Models
{
    public sealed class HomeViewModel
    {
        /// <summary>
        /// SystemData starts as an empty List, so a default instance, as used on the error path,
        /// has no null collection and ToViewModel can append to it.
        /// </summary>
        public HomeViewModel()
        {
            SystemData = new List<SystemDataItem>();
        }

        public IEnumerable<SystemDataItem> SystemData { get; set; }

        public int SystemMessagesToday { get; set; }

        public int SystemMessagesLastSevenDays { get; set; }

        public int InstalledExtensions { get; set; }

        public int TotalAvailableExtensions { get; set; }

        public static HomeViewModel ToViewModel(DashboardContent dashboardContent)
        {
            var homeViewModel = new HomeViewModel();
            // The cast below relies on SystemData still being the List created by the constructor.
            // Entries keep the order of the source sequence.
            foreach (var systemDataItem in dashboardContent.SystemData)
            {
                ((List<SystemDataItem>)homeViewModel.SystemData).Add(SystemDataItem.ToViewModel(systemDataItem));
            }

            homeViewModel.SystemMessagesToday = dashboardContent.SystemMessagesToday;
            homeViewModel.SystemMessagesLastSevenDays = dashboardContent.SystemMessagesLastSevenDays;
            homeViewModel.InstalledExtensions = dashboardContent.InstalledExtensions;
            homeViewModel.TotalAvailableExtensions = dashboardContent.TotalAvailableExtensions;

            return homeViewModel;
        }
    }
}
