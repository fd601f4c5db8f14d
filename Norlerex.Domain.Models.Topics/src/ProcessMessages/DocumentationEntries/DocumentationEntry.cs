namespace Norlerex.Domain.Models.Topics.ProcessMessages.DocumentationEntries
{
    using System.Collections.Generic;

    /// <summary>
    /// A DocumentationEntry
    /// </summary>
    public class DocumentationEntry
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentationEntry"/> class.
        /// </summary>
        public DocumentationEntry()
        {
            // The list is created here and the property has no setter, so AttachmentFiles is never
            // null. Callers add to it rather than replace it, and a deserializer must fill the
            // existing list.
            this.AttachmentFiles = new List<AttachmentFile>();
        }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>
        /// The title.
        /// </value>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the details.
        /// </summary>
        /// <value>
        /// The details.
        /// </value>
        public string Details { get; set; }

        /// <summary>
        /// Gets the attachment files.
        /// </summary>
        /// <value>
        /// The attachment files.
        /// </value>
        public List<AttachmentFile> AttachmentFiles { get; }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Attachments are not listed in the text. Null Title or Details show as empty values
            // instead of throwing.
            return $"Title: {this.Title}; Details: {this.Details};";
        }
    }
}
