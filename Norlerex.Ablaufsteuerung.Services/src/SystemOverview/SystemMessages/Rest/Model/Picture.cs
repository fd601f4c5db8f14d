namespace Norlerex.Ablaufsteuerung.Services.Hardware.SystemOverview.SystemMessages.Rest.Model
{
    /// <summary>
    ///     Represents an instance of a <see cref="Picture" />.
    /// </summary>
    public sealed class Picture
    {
        /// <summary>
        ///     Gets or sets the title of the picture.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        ///     Gets or sets the caption of the picture.
        /// </summary>
        public string Caption { get; set; }

        /// <summary>
        ///     Gets or sets the url of the picture.
        /// </summary>
        public string Url { get; set; }
    }
}
