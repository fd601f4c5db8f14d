/*
 * Website-side copy of a service system data entry. The alias SystemDataModelItem keeps the two
 * same-named types apart, and ToViewModel copies Key, LocalizedText and Value one to one.
 */
using SystemDataModelItem = Norlerex.Pks.Services.Hardware.SystemOverview.SystemData.Model.SystemDataItem;

namespace Norlerex.Pks.Website.Areas.Home.Models
{
    public sealed class SystemDataItem
    {
        public string Key { get; set; }

        public string LocalizedText { get; set; }

        public string Value { get; set; }

        public static SystemDataItem ToViewModel(SystemDataModelItem systemDataModelItem)
        {
            return new SystemDataItem
            {
                Key = systemDataModelItem.Key,
                LocalizedText = systemDataModelItem.LocalizedText,
                Value = systemDataModelItem.Value
            };
        }
    }
}
