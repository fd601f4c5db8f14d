/*
 * Collects version entries from a page of jQuery-style text assignments into ParamNames and
 * Params, clearing both on each response.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Norlerex.DCON.Server;

namespace Norlerex.ADSHttp.ASTCommon.XP
{
	public class ASTVersionData : ASTData
	{
		/// <summary>
		/// The markers fit $("#fw").text("1.2"). The id after "#" up to the double quote is the
		/// name, and the text up to the next double quote is its value, giving fw = 1.2.
		/// </summary>
		private const String Pre = @"$(""#";

        private const String Post = @""").text(""";

        private const String EndDel = @"""";

		public virtual Dictionary<string, object> AllEntries { get; } = new Dictionary<string, object>();

		protected ASTVersionData()
		{
		}

		public ASTVersionData(String aURL, String aReadPostData)
			: base(aURL, aReadPostData)
		{
		}

		protected override void Convert(MemoryStream ms)
		{
			try
			{
				Params.Clear();
				ParamNames.Clear();
				var aSearchField = @"-";
                Html = HtmlToString(ms);
                if (String.IsNullOrEmpty(Html)) return;
                var searchHtml = Html;
				while (aSearchField.Length > 0)
				{
					aSearchField = GetKeyValue(Pre, searchHtml, EndDel);
					var aValue = GetKeyValue(Pre + aSearchField + Post, searchHtml, EndDel);
					if (aSearchField.Length > 0 && aValue.Length > 0)
					{
						ParamNames.Add(aSearchField);
						Params.Add(aSearchField, aValue);
					}
					// Cutting to this entry's marker and then to its id makes the next search
					// start after the current entry.
					if (aSearchField.Length > 0)
					{
						searchHtml = searchHtml.Substring(searchHtml.IndexOf(Pre + aSearchField + EndDel, StringComparison.InvariantCultureIgnoreCase));
						searchHtml = searchHtml.Substring(searchHtml.IndexOf(aSearchField, StringComparison.InvariantCultureIgnoreCase));
					}
				}
			}
			catch (Exception ex)
			{
				Logger.LogError(@"ASTVersionData.Convert->" + ex.Message);
			}
		}
	}
}
