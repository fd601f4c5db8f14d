/*
 * Holds a list of error entries returned by an API and joins their texts into one description; the
 * string constructor seeds the list with a single entry.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Norlerex.Pks.Services.Infrastructure.Exceptions
{
    /// <summary>
    /// Dieses Objekt beschreibt was als Error zurückkommen kann.
    /// </summary>
    [Serializable]
    public class ErrorFailedDescription
    {
        public ErrorFailedDescription()
        {
            Errors = new List<ErrorFailedEntry>();
        }

        public ErrorFailedDescription(string description)
        {
            Errors = new List<ErrorFailedEntry>();
            Errors.Add(new ErrorFailedDescription.ErrorFailedEntry { Description = description });
        }

        /// <summary>
        /// Has a public setter, so it can become null; Description returns an empty string in that
        /// case.
        /// </summary>
        public List<ErrorFailedEntry> Errors { get; set; }
        /// <summary>
        /// Computed on each read: entries are joined with ", ", so entries "A" and "B" give "A, B".
        /// </summary>
        public string Description
        {
            get
            {
                if (Errors == null)
                    return string.Empty;
                var builder = new StringBuilder();
                foreach (var error in Errors)
                {
                    if (builder.Length != 0)
                        builder.Append(", ");
                    builder.Append(error.Description);
                }
                return builder.ToString();
            }
        }

        [Serializable]
        public class ErrorFailedEntry
        {
            public string Description { get; set; }
            
        }
    }
}
