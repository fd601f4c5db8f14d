/*
 * Turns service-side dashboard content into the home page model. Each system data item is
 * converted one by one into the view-side SystemDataItem, and the message and extension counts are
 * copied unchanged.
 */
using System.Collections.Generic;
using Norlerex.Smart.Services.Hardware.Dashboard.Model;
using Norlerex.Smart.Services.Hardware.SystemOverview.SystemData.Model;

namespace Norlerex.Smart.Website.Areas.Home.Models
{
    public sealed class HomeViewModel
    {
        #region Constructors

        public HomeViewModel()
        {
            // Starting with an empty List keeps SystemData non-null for the failure path. It also
            // lets ToViewModel cast the property back to List to add items.
            this.SystemData = new List<SystemDataItem>();
        }

        #endregion

        #region Properties

        public IEnumerable<SystemDataItem> SystemData { get; set; }

        public int SystemMessagesToday { get; set; }

        public int SystemMessagesLastSevenDays { get; set; }

        public int InstalledExtensions { get; set; }

        public int TotalAvailableExtensions { get; set; }

        #endregion
        #region Methods

        public static HomeViewModel ToViewModel(DashboardContent dashboardContent)
        {
            HomeViewModel homeViewModel = new HomeViewModel();

            // The List cast relies on SystemData still being the list created by the constructor,
            // which holds for the fresh instance made just above. The fully qualified loop type
            // separates the service model from this namespace's SystemDataItem.
            foreach (Services.Hardware.SystemOverview.SystemData.Model.SystemDataItem systemDataModelItem in dashboardContent.SystemData)
            {
                ((List<SystemDataItem>)homeViewModel.SystemData).Add(SystemDataItem.ToViewModel(systemDataModelItem));
            }
            homeViewModel.SystemMessagesToday = dashboardContent.SystemMessagesToday;
            homeViewModel.SystemMessagesLastSevenDays = dashboardContent.SystemMessagesLastSevenDays;
            homeViewModel.InstalledExtensions = dashboardContent.InstalledExtensions;
            homeViewModel.TotalAvailableExtensions = dashboardContent.TotalAvailableExtensions;
            return homeViewModel;
        }

        #endregion
    }
}
