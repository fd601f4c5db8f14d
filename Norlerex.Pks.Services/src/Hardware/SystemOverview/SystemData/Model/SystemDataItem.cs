/*
 * One system data entry: a key, its localized label and its value as text.
 */
namespace Norlerex.Pks.Services.Hardware.SystemOverview.SystemData.Model
{
    public sealed class SystemDataItem
    {
        public string Key { get; set; }

        public string LocalizedText { get; set; }

        public string Value { get; set; }
    }
}
