/*
 * Maps one system data entry to a table row whose two column headers are localized through
 * LocalizedDisplayName.
 */
using Norlerex.Pks.Services.Hardware.SystemOverview.SystemData.Model;
using Norlerex.Pks.Website.Infrastructure.Internationalisation;

namespace Norlerex.Pks.Website.Areas.SystemOverview.SystemData
{
    public sealed class SystemDataItemViewModel
    {
        [LocalizedDisplayName("SystemDataColumnHeaderForKey")]
        public string LocalizedText { get; set; }

        [LocalizedDisplayName("SystemDataColumnHeaderForValue")]
        public string Value { get; set; }

        public static SystemDataItemViewModel ToViewModel(SystemDataItem systemDataItem)
        {
            var systemDataViewModel = new SystemDataItemViewModel();
            // LocalizedText is copied exactly as the service delivered it; no translation happens
            // at this point.
            systemDataViewModel.LocalizedText = systemDataItem.LocalizedText;
            systemDataViewModel.Value = systemDataItem.Value;
            return systemDataViewModel;
        }
    }
}
