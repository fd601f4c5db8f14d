/*
 * Asks the controller to delete its screw programs and decides from the reply page whether that
 * worked. DeleteAllPrograms clears Result, calls CheckBusy and Load, and returns whatever Result
 * holds once Load returns. Convert fills Html from the reply and is the only place Result becomes
 * true. Any exception is logged and reported as false.
 */
namespace Norlerex.ADSHttp.ASTCommon.XP.AST10 {
    using System;
    using System.IO;
    using Norlerex.DCON.Server;

    /// <summary>
    /// 
    /// </summary>
    public class AST10DeleteAllScrewProgs : ASTCurveData, IASTDeleteAllScrewProgs {
        /// <summary>
        /// 
        /// </summary>
        protected AST10DeleteAllScrewProgs() { }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="aURL"></param>
        /// <param name="aReadPostData"></param>
        public AST10DeleteAllScrewProgs(string aURL, string aReadPostData) : base(aURL, aReadPostData) { }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public virtual bool DeleteAllPrograms() {
            try {
                // Cleared first so that a true left over from an earlier call is never returned
                // for this one.
                Result = false;
                CheckBusy();
                Load();
                return Result;
            } catch (Exception ex) {
                Logger.LogError("AST10DeleteAllScrewProgs.DeleteAllPrograms->" + ex.Message);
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

                // Here success is the absence of the marker: a non-empty reply without
                // "addClass('existing');" counts as deleted. An empty reply returns early and
                // leaves Result false.
                if (Html.IndexOf("addClass('existing');", StringComparison.InvariantCultureIgnoreCase) == -1) {
                    Result = true;
                }
            } catch (Exception ex) {
                Logger.LogError("AST10DeleteAllScrewProgs.Convert->" + ex.Message);
            }
        }
    }
}
