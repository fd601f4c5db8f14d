namespace Norlerex.Domain.Models.Topics.ProcessMessages.ScrewdrivingResults
{
    using System;

    /// <summary>
    /// A CurveResultFile
    /// </summary>
    public class CurveResultFile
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
            // The full FileContent is written into the text, so a large curve file makes the log
            // line just as large. A null name or content shows as an empty segment rather than
            // throwing.
            return $"FileName: {this.FileName}; FileContent: {this.FileContent};";
        }
    }
}
