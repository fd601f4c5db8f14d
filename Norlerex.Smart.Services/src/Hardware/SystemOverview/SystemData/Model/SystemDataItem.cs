namespace Norlerex.Smart.Services.Hardware.SystemOverview.SystemData.Model
{
    /// <summary>
    /// Single item of the data model of the System page.
    /// </summary>
    public sealed class SystemDataItem
    {
        /// <summary>
        /// The key of the data item. Written in snake case lower.
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// The localized text.
        /// </summary>
        public string LocalizedText { get; set; }

        /// <summary>
        /// The value.
        /// </summary>
        public string Value { get; set; }
    }
}
