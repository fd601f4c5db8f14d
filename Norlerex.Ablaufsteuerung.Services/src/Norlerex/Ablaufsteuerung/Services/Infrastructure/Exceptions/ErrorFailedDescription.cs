/*
 * Serializable error payload that holds a list of entries, each with a type and a description.
 */
using System.Collections.Generic;
using System.Text;

namespace Norlerex.Ablaufsteuerung.Services.Infrastructure.Exceptions
{
	[System.Serializable]
	public class ErrorFailedDescription
	{
		public ErrorFailedDescription()
		{
			this.Errors = new List<ErrorFailedEntry>();
		}

		public ErrorFailedDescription(string description)
		{
			this.Errors = new List<ErrorFailedEntry>();
			this.Errors.Add(new ErrorFailedEntry()
			{
				Description = description
			});
		}

		public string Description
		{
			get
			{
				// A null list gives an empty string, and descriptions x and y give "x, y". The
				// comma depends on text already written, so an empty first description adds no
				// separator.
				if (this.Errors == null)
				{
					return string.Empty;
				}
				StringBuilder sb = new StringBuilder();
				foreach (ErrorFailedEntry error in this.Errors)
				{
					if(sb.Length > 0)
					{
						sb.Append(", ");
					}
					sb.Append(error.Description);
				}

				return sb.ToString();
			}
		}

		public List<ErrorFailedEntry> Errors { get; set; }

		[System.Serializable]
		public class ErrorFailedEntry
		{

			public string Type { get; set; }
			public string Description { get; set; }

		}

	}
}
