/*
 * Parses the AST40 tool page into the inherited Params dictionary. Convert clears Params, stores
 * the reply in Html and walks the script for $("#id").text("value"); calls. Each id is added as a
 * key with its text as the value.
 */
namespace Norlerex.ADSHttp.ASTCommon.XP.AST40 {
    using System;
    using System.IO;
    using Norlerex.DCON.Server;

    /// <summary>
    /// 
    /// </summary>
    public sealed class AST40ToolData : ASTToolData {
        /// <summary>
        /// 
        /// </summary>
        /// <param name="aURL"></param>
        /// <param name="aReadPostData"></param>
        public AST40ToolData(string aURL, string aReadPostData) : base(aURL, aReadPostData) { }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="ms"></param>
        protected override void Convert(MemoryStream ms) {
            try {
                Params.Clear();
                string key = "-";
                Html = HtmlToString(ms);

                if (string.IsNullOrEmpty(Html)) {
                    return;
                }

                string tmp = Html;
                while (key.Length > 0) {
                    key = GetKeyValue("$(\"#", tmp, "\"");
                    string val = GetKeyValue("$(\"#" + key + "\").text(\"", tmp, "\");");
                    // Add has no duplicate check, so a second entry for the same id throws. The
                    // catch logs it, and Params keeps the entries added before that point.
                    if (key.Length > 0 && val.Length > 0) {
                        Params.Add(key, val);
                    }

                    if (key.Length > 0) {
                        // Moves tmp past the current $("# selector to the id itself, so the next
                        // GetKeyValue finds the following element.
                        tmp = tmp.Substring(tmp.IndexOf("$(\"#" + key + "\""));
                        tmp = tmp.Substring(tmp.IndexOf(key));
                    }
                }
            } catch (Exception ex) {
                Logger.LogError("AST40ToolData.Convert->" + ex.Message);
            }
        }
    }
}
