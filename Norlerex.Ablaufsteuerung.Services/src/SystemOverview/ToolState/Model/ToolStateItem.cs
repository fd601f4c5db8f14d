using Norlerex.Ablaufsteuerung.Services.Infrastructure.CustomAttributes;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.SystemOverview.ToolState.Model
{
    /// <inheritdoc />
    /// <summary>
    /// Represents an instance of a <see cref="ToolStateItem" />.
    /// </summary>
    [ArrayDimensions(7)]
    public sealed class ToolStateItem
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
