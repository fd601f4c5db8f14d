/*
 * Copies the text and value of one system data entry into a row for display; the column headers
 * come from the LocalizedDisplayName keys.
 */
using Norlerex.Smart.Services.Hardware.SystemOverview.SystemData.Model;
using Norlerex.Smart.Website.Infrastructure.Internationalisation;

namespace Norlerex.Smart.Website.Areas.SystemOverview.SystemData;

public sealed class SystemDataItemViewModel
{
    [LocalizedDisplayName("SystemDataColumnHeaderForKey")]
    public string LocalizedText { get; set; }

    [LocalizedDisplayName("SystemDataColumnHeaderForValue")]
    public string Value { get; set; }

    public static SystemDataItemViewModel ToViewModel(SystemDataItem systemDataItem)
    {
        var viewModel = new SystemDataItemViewModel();
        viewModel.LocalizedText = systemDataItem.LocalizedText;
        viewModel.Value = systemDataItem.Value;
        return viewModel;
    }
}
