/*
 * Holds the system data rows in input order; the parameterless constructor leaves the list empty
 * for error views.
 */
using Norlerex.Smart.Services.Hardware.SystemOverview.SystemData.Model;
using System.Collections.Generic;

namespace Norlerex.Smart.Website.Areas.SystemOverview.SystemData;

public sealed class SystemDataViewModel
{
    public List<SystemDataItemViewModel> SystemDataList { get; } = new();

    public SystemDataViewModel()
    {
    }

    public SystemDataViewModel(IEnumerable<SystemDataItem> modules)
    {
        foreach (SystemDataItem module in modules)
        {
            SystemDataList.Add(SystemDataItemViewModel.ToViewModel(module));
        }
    }
}
