namespace Norlerex.Smart.Services.Hardware.SystemOverview.SystemMessages.Rest.Model
{
    /// <summary>
    /// Represents a picture with title and caption.
    /// </summary>
    public sealed class Picture
    {
        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the caption.
        /// </summary>
        public string Caption { get; set; }

        /// <summary>
        /// Gets or sets the url.
        /// </summary>
        public string Url { get; set; }
    }
}
