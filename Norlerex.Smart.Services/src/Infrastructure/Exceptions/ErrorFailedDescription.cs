/*
 * Holds a list of error entries and joins their texts into a single comma-separated Description.
 * Both constructors create a non-null list, and the string constructor adds one entry to it.
 * Errors has a public setter, so the Description getter checks for null.
 */
using System.Text;
using System.Text.Json;

namespace Norlerex.Smart.Services.Infrastructure.Exceptions;

[Serializable]
public class ErrorFailedDescription
{
    [Serializable]
    public class ErrorFailedEntry
    {
        public string Description
        {
            get;
            set;
        }
    }

    public ErrorFailedDescription()
    {
        Errors = new List<ErrorFailedEntry>();
    }

    public ErrorFailedDescription(string description)
    {
        Errors = new List<ErrorFailedEntry>();
        Errors.Add(new ErrorFailedEntry()
        {
            Description = description
        });
    }

    /// <summary>
    /// Entries "A" and "B" give "A, B". A separator is written only once text is present, so
    /// entries "" and "B" give just "B".
    /// </summary>
    public string Description
    {
        get
        {
            if (Errors == null)
                return string.Empty;

            var builder = new StringBuilder();
            foreach (ErrorFailedEntry entry in Errors)
            {
                if(builder.Length != 0)
                    builder.Append(", ");

                builder.Append(entry.Description);
            }

            return builder.ToString();
        }
    }

    public List<ErrorFailedEntry> Errors
    {
        get;
        set;
    }
}
