/*
 * Holds the rows of the system data table, one per entry from the service.
 */
using System.Collections.Generic;
using Norlerex.Pks.Services.Hardware.SystemOverview.SystemData.Model;

namespace Norlerex.Pks.Website.Areas.SystemOverview.SystemData
{
    public sealed class SystemDataViewModel
    {
        public List<SystemDataItemViewModel> SystemDataList { get; } = new List<SystemDataItemViewModel>();

        /// <summary>
        /// Used on the failure path so the view still gets an initialized, empty list.
        /// </summary>
        public SystemDataViewModel()
        {
        }

        public SystemDataViewModel(IEnumerable<SystemDataItem> systemDataItems)
        {
            foreach (SystemDataItem systemDataItem in systemDataItems)
            {
                SystemDataList.Add(SystemDataItemViewModel.ToViewModel(systemDataItem));
            }
        }
    }
}
