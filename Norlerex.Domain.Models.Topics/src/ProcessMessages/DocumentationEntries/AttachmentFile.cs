namespace Norlerex.Domain.Models.Topics.ProcessMessages.DocumentationEntries
{
    /// <summary>
    /// A AttachmentFile
    /// </summary>
    public class AttachmentFile
    {
        /// <summary>
        /// Gets or sets the name of the file.
        /// </summary>
        /// <value>
        /// The name of the file.
        /// </value>
        public string FileName { get; set; }

        /// <summary>
        /// Gets or sets the content of the file.
        /// </summary>
        /// <value>
        /// The content of the file.
        /// </value>
        public string FileContent { get; set; }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Only the name is logged. FileContent is left out on purpose here, unlike the curve
            // and result file models, so attachments of any size keep the log line short.
            return $"FileName: {this.FileName};";
        }
    }
}
