/*
 * Sets the AST40 controller clock from a string or a DateTime and verifies it against the reply.
 * The value is written in round-trip ISO form and split into a date and an escaped time, which are
 * posted after ReadPostData. The Html left after the request is parsed and compared by date, hour,
 * minute and second.
 */
namespace Norlerex.ADSHttp.ASTCommon.XP.AST40 {
    using System;
    using System.Globalization;
    using Norlerex.DCON.Server;

    /// <summary>
    /// 
    /// </summary>
    public class AST40SetTimeData : ASTSetTimeData {
        /// <summary>
        /// 
        /// </summary>
        /// <param name="aURL"></param>
        /// <param name="aReadPostData"></param>
        public AST40SetTimeData(string aURL, string aReadPostData) : base(aURL, aReadPostData) { }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="datetime"></param>
        /// <returns></returns>
        public override bool SetSystemTime(object datetime) {
            try {
                bool result = false;

                var readDateTime = new DateTime();

                switch (datetime) {
                    case string str: {
                        readDateTime = DateTime.Parse(str, new CultureInfo("de-DE"));
                        break;
                    }
                    case DateTime dateTime: {
                        readDateTime = dateTime;
                        break;
                    }
                }

                // Any other argument type, or a value equal to default(DateTime), returns false
                // before any request is made.
                if (readDateTime == new DateTime()) {
                    return result;
                }
                
                // The "o" format gives for example 2015-09-23T10:09:41.0000000, and cutting at the
                // '.' leaves 2015-09-23T10:09:41. A '.' at index 10 or earlier leaves no usable
                // time part, so the method returns false.
                var readDateTimeAsString = string.Format("{0:o}", readDateTime);
                var pointLocation = readDateTimeAsString.IndexOf(".", StringComparison.Ordinal);
                if (pointLocation > 10) {
                    readDateTimeAsString = readDateTimeAsString.Substring(0, pointLocation);
                }
                else {
                    return false;
                }

                // Splitting on 'T' gives the date 2015-09-23, which is sent unescaped, and the
                // time 10:09:41, which is escaped to 10%3A09%3A41.
                var dateTimeArr = readDateTimeAsString.Split('T');
                var time = Uri.EscapeDataString(dateTimeArr[1]);
                var date = dateTimeArr[0];
                

                string timeData = ReadPostData + "&timemode=on&what=all&date=" + date + "&time=" + time;

                CheckBusy();
                WThread.Request(Url, timeData, ref Client);
                WaitForLoaded(10000);

                // Parsed with the current culture's rules. Fractions of a second play no part,
                // because only the date and the whole hour, minute and second are compared.
                var output = DateTime.Parse(Html);
                if (output.Date == readDateTime.Date 
                    && output.Hour == readDateTime.Hour
                    && output.Minute == readDateTime.Minute
                    && output.Second == readDateTime.Second) {
                    result = true;
                }

                return result;
            } catch (Exception e) {
                Logger.LogError($"[AST40SetTimeData.SetSystemTime] Exception: {e.Message} value:'{datetime}'");
                return false;
            }
        }
    }
}
