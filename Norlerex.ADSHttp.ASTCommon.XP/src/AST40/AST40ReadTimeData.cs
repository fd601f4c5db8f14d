/*
 * Reads the AST40 controller clock in the same way as the AST10 reader: CheckBusy, Load, then a
 * wait with a limit of 10000. The difference is that Html is converted with the ToDateTime
 * extension rather than de-DE parsing. The result is returned as dd.MM.yyyy HH:mm:ss, or as an
 * empty string after any failure is logged.
 */
namespace Norlerex.ADSHttp.ASTCommon.XP.AST40 {
    using System;
    using Norlerex.Common;
    using Norlerex.DCON.Server;

    /// <summary>
    /// 
    /// </summary>
    public class AST40ReadTimeData : ASTReadTimeData {
        /// <summary>
        /// 
        /// </summary>
        /// <param name="aURL"></param>
        /// <param name="aReadPostData"></param>
        public AST40ReadTimeData(string aURL, string aReadPostData) : base(aURL, aReadPostData) { }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public override string ReadSystemTime() {
            try {
                CheckBusy();
                Load();
                WaitForLoaded(10000);

                // A conversion error is rethrown as a plain Exception with the same message, so
                // the outer handler logs it and returns an empty string.
                try {
                    DateTime t = Html.ToDateTime();
                    return t.ToString("dd.MM.yyyy HH:mm:ss");
                } catch (Exception dex) {
                    throw  new Exception(dex.Message);
                }
                
            } catch (Exception e) {
                Logger.LogError("AST40ReadTimeData.ReadSystemTime->" + e.Message);
                return string.Empty;
            }
        }
    }
}
