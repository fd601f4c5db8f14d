using Norlerex.Ablaufsteuerung.Services.Infrastructure.CustomAttributes;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.SystemOverview.ToolData.Model
{
    /// <inheritdoc />
    /// <summary>
    /// Represents an instance of the <see cref="ToolDataItem" />.
    /// </summary>
    [ArrayDimensions(50)]
    public sealed class ToolDataItem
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

        /// <summary>
        /// Gets or sets a value indicating whether the tool data item is editable for the current user.
        /// </summary>
        public bool IsEditableForCurrentUser { get; set; }
    }
}
