/*
 * Reads and writes named system parameters of an AST40 controller through the inherited Params
 * dictionary. Convert clears Params and fills it from the reply script: first from input fields,
 * then from select fields, keeping the first value found for each name. Write posts a single name
 * and value after writePostData. When the reply starts with "! 0", Write also stores the value in
 * Params, so Params matches what the controller accepted.
 */
namespace Norlerex.ADSHttp.ASTCommon.XP.AST40 {
    using System;
    using System.IO;
    using Norlerex.ADSHttp.ASTCommon.XP.AST10;
    using Norlerex.DCON.Server;

    /// <summary>
    /// 
    /// </summary>
    public sealed class AST40SystemData : AST10SystemData {
        /// <summary>
        /// 
        /// </summary>
        /// <param name="aURL"></param>
        /// <param name="aReadPostData"></param>
        /// <param name="aWritePostData"></param>
        public AST40SystemData(string aURL, string aReadPostData, string aWritePostData) : base(aURL, aReadPostData, aWritePostData) {
            // writePostData is the prefix that Write puts in front of every request body.
            writePostData = aWritePostData;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="aPar"></param>
        /// <param name="aVal"></param>
        /// <returns></returns>
        public override bool Write(string aPar, string aVal) {
            try {
                bool result = false;

                // Cleared before the request so that a missing or empty reply reads as failure
                // rather than as an older page.
                Html = string.Empty;
                CheckBusy();
                // Example: aPar "lang" and aVal "de" add "&lang=de" to writePostData. Neither part
                // is escaped before sending.
                WThread.Request(Url, writePostData + "&" + aPar + "=" + aVal, ref Client);
                WaitForLoaded(10000);

                if (string.IsNullOrEmpty(Html)) {
                    return false;
                }

                // Only a reply that begins with "! 0" counts as accepted; the same text anywhere
                // later in the reply does not.
                if (Html.IndexOf("! 0", StringComparison.Ordinal) == 0) {
                    Params[aPar] = aVal;
                    result = true;
                }

                return result;
            } catch (Exception ex) {
                Logger.LogError("[AST40]SystemData.Write->" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="ms"></param>
        protected override void Convert(MemoryStream ms) {
            try {
                // Params is cleared first, so it reflects only the latest reply, and an empty
                // reply leaves it empty.
                Params.Clear();
                string key = "-";
                Html = HtmlToString(ms);

                if (string.IsNullOrEmpty(Html)) {
                    return;
                }

                string tmp = Html;
                while (key.Length > 0) {
                    key = GetKeyValue("$(\"form[name='MainForm'] input[name='", tmp, "'");
                    string val = GetKeyValue("$(\"form[name='MainForm'] input[name='" + key + "']\").val(\"", tmp, "\"");
                    // ContainsKey avoids the exception that Add throws on a duplicate name. The
                    // first value wins, so an input value takes precedence over a select value
                    // with the same name.
                    if (key.Length > 0 && val.Length > 0 && !Params.ContainsKey(key)) {
                        Params.Add(key, val);
                    }

                    if (key.Length > 0) {
                        // Moves tmp to this key's selector and then to the key name, so the next
                        // search starts after the current field.
                        tmp = tmp.Substring(tmp.IndexOf("$(\"form[name='MainForm'] input[name='" + key + "'"));
                        tmp = tmp.Substring(tmp.IndexOf(key));
                    }
                }

                // The second pass restarts at the top of the reply and reads select fields. Each
                // value is the text inside option[value='...'] that follows the select's selector.
                key = "-";
                tmp = Html;
                while (key.Length > 0) {
                    key = GetKeyValue("form[name='MainForm'] select[name='", tmp, "'");
                    string val = GetKeyValue("form[name='MainForm'] select[name='" + key + "'] option[value='", tmp, "'");
                    if (key.Length > 0 && val.Length > 0 && !Params.ContainsKey(key)) {
                        Params.Add(key, val);
                    }

                    if (key.Length > 0) {
                        tmp = tmp.Substring(tmp.IndexOf("form[name='MainForm'] select[name='" + key + "'"));
                        tmp = tmp.Substring(tmp.IndexOf(key));
                    }
                }
            } catch (Exception ex) {
                Logger.LogError("[AST40]SystemData.Convert->" + ex.Message);
            }
        }
    }
}
