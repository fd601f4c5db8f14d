/*
 * One entry of the system data list, holding a key, a localized label and a value.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.SystemOverview.SystemData.Model
{
    using Norlerex.Ablaufsteuerung.Services.Infrastructure.CustomAttributes;

    [ArrayDimensions(50)]
    public sealed class SystemDataItem
    {
        public string Key { get; set; }

        public string LocalizedText { get; set; }

        public string Value { get; set; }
    }
}
