/*
 * Reuses the AST10 restore flow of Restore, Send and wait, and replaces only the reply check.
 * Convert stores the reply in Html and sets Result when the marker "addClass('existing');" is
 * found.
 */
namespace Norlerex.ADSHttp.ASTCommon.XP.AST40 {
    using System;
    using System.IO;
    using Norlerex.ADSHttp.ASTCommon.XP.AST10;
    using Norlerex.DCON.Server;

    /// <summary>
    /// 
    /// </summary>
    public sealed class AST40RestoreScrewProgs : AST10RestoreScrewProgs {
        /// <summary>
        /// 
        /// </summary>
        /// <param name="aURL"></param>
        /// <param name="aReadPostData"></param>
        public AST40RestoreScrewProgs(string aURL, string aReadPostData) : base(aURL, aReadPostData) { }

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

                // Requires an index above 0. A reply that begins with the marker therefore leaves
                // Result false, unlike the AST10 check, which accepts any index.
                if (Html.IndexOf("addClass('existing');", StringComparison.InvariantCultureIgnoreCase) > 0) {
                    Result = true;
                }
            } catch (Exception ex) {
                Logger.LogError("AST40RestoreScrewProgs.Convert->" + ex.Message);
            }
        }
    }
}
