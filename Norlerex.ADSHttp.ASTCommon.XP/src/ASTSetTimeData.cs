/*
 * Parses a page of form-input script lines for date and time, leaving "date time" in Html when
 * both are present. Derived classes implement SetSystemTime.
 */
using System;
using System.IO;
using Norlerex.DCON.Server;

namespace Norlerex.ADSHttp.ASTCommon.XP
{
    public abstract class ASTSetTimeData : ASTData
	{
		private const String post = @"']"").val(""";
        private const String endDelimiter = @"']";
        private const String endDelimiter2 = @""")";

		protected ASTSetTimeData() { }

		protected ASTSetTimeData(String aURL, String aReadPostData)
			: base(aURL, aReadPostData) { }

        public abstract bool SetSystemTime(object datetime);

		protected override void Convert(MemoryStream ms)
        {
			try
			{
                Html = HtmlToString(ms);

                if (String.IsNullOrEmpty(Html)) return;

                var date = "";
                var time = "";
                var aSearchField = "-";

                var searchHtml = Html;
                while (aSearchField.Length > 0)
				{
                    aSearchField = GetKeyValue(@"form[name='MainForm'] input[name='", searchHtml, endDelimiter);
					var aValue = GetKeyValue(@"form[name='MainForm'] input[name='" + aSearchField + post, searchHtml, endDelimiter2);

					if (aSearchField.Length > 0 && aValue.Length > 0)
					{
						// String.Equals without a comparison type is ordinal and case-sensitive,
						// so only lowercase "date" and "time" are picked up, unlike in
						// ASTReadTimeData.
						if (aSearchField.Equals(@"date"))
							date = aValue;
						else if (aSearchField.Equals(@"time"))
							time = aValue;
					}
					
                    if (aSearchField.Length > 0)
					{
                        // IndexOf without a StringComparison uses culture-sensitive matching. The
                        // two cuts move the search past the field just read, so the next lookup
                        // finds the following input.
                        searchHtml = searchHtml.Substring(searchHtml.IndexOf(@"form[name='MainForm'] input[name='" + aSearchField + endDelimiter));
                        searchHtml = searchHtml.Substring(searchHtml.IndexOf(aSearchField));
					}
				}
				
                // If either value is missing, Html keeps the raw page text.
                if (date != String.Empty && time != String.Empty)
                    Html = date + @" " + time;
            }
			catch (Exception ex)
			{
				Logger.LogError(@"ASTSetTimeData.Convert->" + ex.Message);
			}
		}
	}
}
