/*
 * Reads tool parameters from a page of script lines that set form inputs, storing every name/value
 * pair found in ParamNames and Params. Convert clears both collections first, so each response
 * replaces the previous set. Writing a single value is left to derived classes.
 */
using Norlerex.DCON.Server;
using Norlerex.DCON.Server.Structs;

using System;
using System.Collections.Generic;
using System.IO;

namespace Norlerex.ADSHttp.ASTCommon.XP
{
	public class ASTToolData : ASTData
	{
		/// <summary>
		/// The markers fit $("form[name='MainForm'] input[name='torque']").val("5"). The name ends
		/// at the single quote and the value at the next double quote, giving torque = 5.
		/// </summary>
		private const String pre = @"$(""form[name='MainForm'] input[name='";
        private const String post = @"']"").val(""";
        private const String endDel = @"'";
        private const String endDel2 = @"""";

		protected ASTToolData()
		{
		}

		public ASTToolData(String aURL, String aReadPostData)
			: base(aURL, aReadPostData)
		{
		}

		public virtual Dictionary<string, object> AllEntries { get; } = new Dictionary<string, object>();

		protected override void Convert(MemoryStream ms)
		{
			try
			{
				Params.Clear();
				ParamNames.Clear();
				var aSearchField = @"-";
                Html = HtmlToString(ms);
                // An empty response leaves both collections empty, because they were cleared
                // above.
                if (String.IsNullOrEmpty(Html)) return;
                var searchHtml = Html;
				while (aSearchField.Length > 0)
				{
                    aSearchField = GetKeyValue(pre, searchHtml, endDel);
                    var aValue = GetKeyValue(pre + aSearchField + post, searchHtml, endDel2);
					// Names with an empty value are not stored but still advance the search.
					if (aSearchField.Length > 0 && aValue.Length > 0)
					{
						ParamNames.Add(aSearchField);
						Params.Add(aSearchField, aValue);
					}
					if (aSearchField.Length > 0)
					{
                        searchHtml = searchHtml.Substring(searchHtml.IndexOf(pre + aSearchField + @"'", StringComparison.InvariantCultureIgnoreCase));
                        searchHtml = searchHtml.Substring(searchHtml.IndexOf(aSearchField, StringComparison.InvariantCultureIgnoreCase));
					}
				}
			}
			catch (Exception ex)
			{
				Logger.LogError(@"ASTToolData.Convert->" + ex.Message);
			}
		}

        public override AdsErrorCode WriteValue(ST_StringKeyValuePair data)
        {
            throw new NotSupportedException(@"ASTToolData.WriteValue is not defined for all AST Controllers. Function must be overloaded in derived class.");
        }
    }
}
