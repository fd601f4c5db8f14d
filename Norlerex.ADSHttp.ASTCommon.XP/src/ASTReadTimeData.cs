/*
 * Extracts the controller's date and time from a page of script lines that set form inputs,
 * leaving "date time" in Html; derived classes supply ReadSystemTime. Convert walks the HTML field
 * by field, passing the marker constants to GetKeyValue to pull out each input name and its
 * assigned value. Name matching is case-insensitive.
 */
using System;
using System.IO;
using Norlerex.DCON.Server;

namespace Norlerex.ADSHttp.ASTCommon.XP
{
    public abstract class ASTReadTimeData : ASTData, IASTReadTimeData
	{
		/// <summary>
		/// The markers fit text such as form[name='MainForm'] input[name='date']").val("D"). pre
		/// leads up to the name, endDel ends the name, post sits between name and value, and
		/// endDel2 ends the value.
		/// </summary>
		private const String pre = @"form[name='MainForm'] input[name='";
        private const String post = @"']"").val(""";
        private const String endDel = @"']";
        private const String endDel2 = @""")";

		protected ASTReadTimeData() { }

		protected ASTReadTimeData(String aURL, String aReadPostData)
			: base(aURL, aReadPostData) { }

        public abstract String ReadSystemTime();

        protected override void Convert(MemoryStream ms)
        {
            try
            {
                Html = HtmlToString(ms);
                if (String.IsNullOrEmpty(Html)) return;

                var searchHtml = Html;
                var date = "";
                var time = "";

                // A non-empty seed lets the loop start; the loop ends when no further field name
                // is found.
                var aSearchField = "-";
                while (aSearchField.Length > 0)
                {
                    aSearchField = GetKeyValue(pre, searchHtml, endDel);
                    var aValue = GetKeyValue(pre + aSearchField + post, searchHtml, endDel2);

                    if (aSearchField.Length > 0 && aValue.Length > 0)
                    {
                        if (aSearchField.Equals(@"date", StringComparison.InvariantCultureIgnoreCase))
                            date = aValue;
                        else if (aSearchField.Equals(@"time", StringComparison.InvariantCultureIgnoreCase))
                            time = aValue;
                    }

                    // Cutting the search text first to this field's marker and then to its name
                    // makes the next search for pre start past the current field.
                    if (aSearchField.Length > 0)
                    {
                        searchHtml = searchHtml.Substring(searchHtml.IndexOf(pre + aSearchField + endDel, StringComparison.InvariantCultureIgnoreCase));
                        searchHtml = searchHtml.Substring(searchHtml.IndexOf(aSearchField, StringComparison.InvariantCultureIgnoreCase));
                    }
                }

                // Html keeps the raw page unless both date and time were found; values D and T
                // give "D T".
                if (date != String.Empty && time != String.Empty)
                    Html = date + @" " + time;
            }
            catch (Exception ex)
            {
                Logger.LogError(@"ASTReadTimeData.Convert->" + ex.Message);
            }
        }
	}
}
