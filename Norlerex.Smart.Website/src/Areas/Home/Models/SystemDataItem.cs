/*
 * View-side copy of a system data entry holding a key, a localized text and a value. ToViewModel
 * copies the three strings from the service model of the same name.
 */
using Norlerex.Smart.Services.Hardware.SystemOverview.SystemData.Model;

namespace Norlerex.Smart.Website.Areas.Home.Models
{
    public sealed class SystemDataItem
    {
        #region Properties

        public string Key { get; set; }

        public string LocalizedText { get; set; }

        public string Value { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// The fully qualified parameter type is needed because the service model shares this
        /// class's name. A null argument throws NullReferenceException on the first read.
        /// </summary>
        public static SystemDataItem ToViewModel(Services.Hardware.SystemOverview.SystemData.Model.SystemDataItem systemDataModelItem)
        {
            SystemDataItem systemDataItem = new SystemDataItem();
            systemDataItem.Key = systemDataModelItem.Key;
            systemDataItem.LocalizedText = systemDataModelItem.LocalizedText;
            systemDataItem.Value = systemDataModelItem.Value;
            return systemDataItem;
        }

        #endregion
    }
}
