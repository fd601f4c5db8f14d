namespace Norlerex.Ablaufsteuerung.Services.Hardware.SystemOverview.SystemState.Model
{
    /// <inheritdoc />
    /// <summary>
    /// Represents an instance of a <see cref="T:Norlerex.Ablaufsteuerung.Services.Hardware.SystemOverview.SystemState.Model.SystemStateItem" />.
    /// </summary>
    public sealed class SystemStateItem
    {
        /// <summary>
        /// Gets or sets the Key.
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// Gets or sets the Localized text.
        /// </summary>
        public string LocalizedText { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public string Value { get; set; }
    }
}
