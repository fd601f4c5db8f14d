namespace Norlerex.Domain.Models.Topics.ProcessMessages.ScrewdrivingResults
{
    using System;

    /// <summary>
    /// A FinalResultFile
    /// </summary>
    public class FinalResultFile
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
            // The file content is put in full into the returned text, so its length follows the
            // file size. Null values become empty segments because string interpolation treats
            // null as an empty string.
            return $"FileName: {this.FileName}; FileContent: {this.FileContent};";
        }
    }
}
