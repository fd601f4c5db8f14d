/*
 * Uploads a saved program file to the controller and decides from the reply whether the upload was
 * accepted. Restore records the path in FilePath and clears Result. For a missing file it returns
 * false at once. Otherwise it sends the file and waits with a limit of 10000. Convert stores the
 * reply in Html and sets Result when the marker text appears. Exceptions in either method are
 * logged, and Restore then returns false.
 */
namespace Norlerex.ADSHttp.ASTCommon.XP.AST10 {
    using System;
    using System.IO;
    using Norlerex.DCON.Server;

    /// <summary>
    /// 
    /// </summary>
    public class AST10RestoreScrewProgs : ASTCurveData {
        /// <summary>
        /// 
        /// </summary>
        protected AST10RestoreScrewProgs() { }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="aURL"></param>
        /// <param name="aReadPostData"></param>
        public AST10RestoreScrewProgs(string aURL, string aReadPostData) : base(aURL, aReadPostData) { }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sPath"></param>
        /// <returns></returns>
        public virtual bool Restore(string sPath) {
            try {
                FilePath = sPath;
                Result = false;

                // This check comes before CheckBusy and Send, so nothing is sent for a path that
                // does not exist.
                if (!File.Exists(sPath)) {
                    return false;
                }

                CheckBusy();
                Send(sPath);
                WaitForLoaded(10000);
                // True only when Convert found the controller's answer to the upload.
                return Result;
            } catch (Exception ex) {
                Logger.LogError("[AST10RestoreScrewProgs.Restore] " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="ms"></param>
        protected override void Convert(MemoryStream ms) {
            try {
                Html = HtmlToString(ms);

                if (string.IsNullOrEmpty(Html)) {
                    return;
                }

                // This is the reverse of the delete check: the marker's presence at any index,
                // including 0, means success. An empty reply returns early and leaves Result
                // false.
                if (Html.IndexOf("addClass('existing');", StringComparison.InvariantCultureIgnoreCase) >= 0) {
                    Result = true;
                }
            } catch (Exception ex) {
                Logger.LogError("AST10RestoreScrewProgs.Convert->" + ex.Message);
            }
        }
    }
}
