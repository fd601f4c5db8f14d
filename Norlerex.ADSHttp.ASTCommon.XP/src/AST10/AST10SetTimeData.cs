/*
 * Sets the controller clock and checks the result by reading it back. SetSystemTime accepts a
 * string, parsed with de-DE rules, or a DateTime. It splits the value into date and time text,
 * URL-escapes both and posts them after ReadPostData. Convert pulls the date and time input values
 * out of the script in the reply and leaves them in Html as "date time". SetSystemTime then parses
 * that text and compares it with the requested value to the whole second.
 */
namespace Norlerex.ADSHttp.ASTCommon.XP.AST10 {
    using System;
    using System.Globalization;
    using Norlerex.DCON.Server;

    /// <summary>
    /// 
    /// </summary>
    public class AST10SetTimeData : ASTSetTimeData {
        /// <summary>
        /// 
        /// </summary>
        protected AST10SetTimeData() { }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="aURL"></param>
        /// <param name="aReadPostData"></param>
        public AST10SetTimeData(string aURL, string aReadPostData) : base(aURL, aReadPostData) { }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="datetime"></param>
        /// <returns></returns>
        public override bool SetSystemTime(object datetime) {
            try {
                bool result = false;
                var cultureInfo = new CultureInfo("de-DE");
                // Any argument that is neither string nor DateTime leaves this default value. So
                // does a string or DateTime equal to default(DateTime). Either way the check below
                // returns false before any request.
                var readDateTime = new DateTime();

                switch (datetime) {
                    case string str: {
                        readDateTime = DateTime.Parse(str, cultureInfo);
                        break;
                    }
                    case DateTime dateTime: {
                        readDateTime = dateTime;
                        break;
                    }
                }

                if (readDateTime == new DateTime()) {
                    return result;
                }

                // de-DE renders the value as "23.09.2015 10:09:41", so the text after the space is
                // the time and the text before it is the date.
                string time = readDateTime.ToString(cultureInfo).Split(' ')[1];
                string date = readDateTime.ToString(cultureInfo).Split(' ')[0];

                // EscapeDataString turns ':' into "%3A", so 10:09:41 becomes 10%3A09%3A41. The
                // dots in 23.09.2015 stay unchanged.
                time = Uri.EscapeDataString(time);
                date = Uri.EscapeDataString(date);
                // Example: the body becomes ReadPostData followed by
                // "&timemode=on&what=all&date=23.09.2015&time=10%3A09%3A41".
                string timeData = ReadPostData + "&timemode=on&what=all&date=" + date + "&time=" + time;

                CheckBusy();
                // The body sent is the composed timeData, not plain ReadPostData. Client is passed
                // by ref to the request.
                WThread.Request(Url, timeData, ref Client);
                WaitForLoaded(10000);

                // Compared to whole seconds, as the reply carries no fractions. Html here is the "date time" string that
                // Convert built from the response.
                if (DateTime.Parse(Html, cultureInfo) == readDateTime.AddTicks(-(readDateTime.Ticks % TimeSpan.TicksPerSecond))) {
                    result = true;
                }

                return result;
            } catch (Exception e) {
                Logger.LogError("[AST10SetTimeData.SetSystemTime] Exception:" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="ms"></param>
        protected override void Convert(System.IO.MemoryStream ms) {
            try {
                //<($("form[name='MainForm'] input[name='locale']").val("de_DE");__}__3__$("form[name='MainForm'] input[name='time']").val("10:09:41");__}__4__$("form[name='MainForm'] input[name='date']").val("23.09.2015");__}__
                string val, location;
                string date = "";
                string time = "";
                string key = "-";
                Html = HtmlToString(ms);
                location = Html;
                // key starts as "-" only so the loop is entered. Each pass reads the next input
                // name at or after location, and the loop ends when GetKeyValue gives back an
                // empty key.
                while (key.Length > 0) {
                    key = GetKeyValue("form[name='MainForm'] input[name='", location, "']");
                    val = GetKeyValue("form[name='MainForm'] input[name='" + key + "']\").val(\"", location, "\")");
                    if (key.Length > 0 && val.Length > 0) {
                        // Only the inputs named date and time are kept; all other input names are
                        // read past and ignored.
                        if (key.Equals("date")) {
                            date = val;
                        }
                        else if (key.Equals("time")) {
                            time = val;
                        }
                    }

                    if (key.Length > 0) {
                        // Cuts location to start at this key's selector and then at the key name
                        // itself. This removes the selector prefix of the current input, so the
                        // next GetKeyValue finds the following input.
                        location = location.Substring(location.IndexOf("form[name='MainForm'] input[name='" + key + "']"));
                        location = location.Substring(location.IndexOf(key));
                    }
                }

                // Html is replaced only when both values were found. Otherwise it keeps the raw
                // reply text, and SetSystemTime parses that raw text instead.
                if (date != string.Empty && time != string.Empty) {
                    Html = date + " " + time;
                }
            } catch (Exception ex) {
                Logger.LogError("[AST10SetTimeData.Convert] Exception:" + ex.Message);
            }
        }
    }
}
