/*
 * Reads the controller clock as a string. ReadSystemTime calls CheckBusy and Load, waits with a
 * limit of 10000 for the inherited Convert to fill Html, then parses Html with German culture
 * rules and reformats it.
 */
namespace Norlerex.ADSHttp.ASTCommon.XP.AST10 {
    using System;
    using System.Globalization;
    using Norlerex.DCON.Server;

    /// <summary>
    /// 
    /// </summary>
    public class AST10ReadTimeData : ASTReadTimeData {
        /// <summary>
        /// 
        /// </summary>
        /// <param name="aURL"></param>
        /// <param name="aReadPostData"></param>
        public AST10ReadTimeData(string aURL, string aReadPostData) : base(aURL, aReadPostData) { }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public override string ReadSystemTime() {
            try {
                CheckBusy();
                Load();
                WaitForLoaded(10000);

                // An empty reply gives an empty string without attempting to parse. Text that
                // cannot be parsed is caught below and also returns an empty string.
                if (Html == string.Empty) {
                    return string.Empty;
                }

                // With de-DE rules the date is read day first, so "23.09.2015 10:09:41" parses and
                // comes back unchanged as 23.09.2015 10:09:41.
                DateTime t = DateTime.Parse(Html, new CultureInfo("de-DE"));
                return t.ToString("dd.MM.yyyy HH:mm:ss");
            } catch (Exception e) {
                Logger.LogError("[AST10ReadTimeData.ReadSystemTime] Exception:" + e.Message);
                return string.Empty;
            }
        }
    }
}
