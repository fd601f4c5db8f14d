/*
 * Fetches limit data for one program from a controller web page and turns it into a result string.
 * Read builds a POST body from the stored ReadPostData template with the program number spliced
 * in, sends it through WThread and waits for loading. Convert fills Params from a response stream
 * by scanning the page's input assignments. Read then hands Params to LimitData to build the
 * result.
 */
namespace Norlerex.ADSHttp.ASTCommon.XP.AST10
{
    using System;
    using System.IO;
    using Norlerex.DCON.Server;
    using Norlerex.ADSHttp.ASTCommon.XP.SpecialLimitData;

    public class AST10SpecialLimitData : ASTData
    {
        #region cTor
        protected AST10SpecialLimitData() { }

        public AST10SpecialLimitData(string aURL, string aReadPostData)
           : base(aURL, aReadPostData) { }
        #endregion cTor

        #region PUBLIC Methods
        public override string Read(string aPar)
        {
            try
            {
                var res = string.Empty;
                // When already loaded, the request is skipped and the Params from the earlier load
                // are used.
                if (!IsLoaded)
                {
                    CheckBusy();
                    // Splices aPar into two places of ReadPostData, which must hold changeprog=,
                    // &site, &program= and &torqueunit in that order. Whatever followed
                    // changeprog= and &program= is replaced. Example:
                    // a=1&changeprog=0&site=2&program=0&torqueunit=1 with aPar 7 gives
                    // a=1&changeprog=7&site=2&program=7&torqueunit=1. The 11 and 9 are the lengths
                    // of changeprog= and &program=.
                    var preParams = ReadPostData.Substring(0,
                                    ReadPostData.IndexOf("changeprog=", StringComparison.InvariantCultureIgnoreCase) + 11) + aPar;
                    var spID = ReadPostData.Substring(
                                    ReadPostData.IndexOf("&site", StringComparison.InvariantCultureIgnoreCase),
                                    ReadPostData.IndexOf("&program=", StringComparison.InvariantCultureIgnoreCase) -
                                    ReadPostData.IndexOf("&site", StringComparison.InvariantCultureIgnoreCase) + 9) + aPar;
                    var postParams = ReadPostData.Substring(ReadPostData.IndexOf("&torqueunit",
                                    StringComparison.InvariantCultureIgnoreCase));

                    WThread.Request(Url,
                        preParams + spID + postParams,
                        ref Client);
                    WaitForLoaded(10000);
                }
                try
                {
                    var ld = new LimitData();
                    res = ld.Execute(Params);
                }
                catch
                {
                    // -2 marks a failure while turning Params into the result, which differs from
                    // the empty string returned when the request itself fails.
                    res = "-2";
                }

                return res;
            }
            catch (Exception ex)
            {
                Logger.LogError("AST10SpecialLimitData.Read->" + ex.Message);
                return string.Empty;
            }
        }

        public override void Load()
        {
            // Only logs an error; nothing is loaded.
            Logger.LogError("AST10SpecialLimitData.Load->" + "The method or operation is not implemented.");
        }
        #endregion

        #region PROTECTED Methods
        protected override void Convert(MemoryStream ms)
        {
            try
            {
                Params.Clear();
                var key = @"-";
                Html = HtmlToString(ms);
                string Str = Html;
                while (key.Length > 0)
                {
                    const string Pre = @"$(""form[name='MainForm'] input[name='";
                    const string Post = @"']"").val(""";

                    // Each pass takes the next input name after Pre, ending at a single quote,
                    // then its .val("…") value, ending at a double quote. A line such as
                    // $("form[name='MainForm'] input[name='speed']").val("100") gives speed and
                    // 100. An empty key ends the loop.
                    key = GetKeyValue(Pre, Str, @"'");
                    var val = GetKeyValue(Pre + key + Post, Str, @"""");

                    if (key.Length > 0 && val.Length > 0)
                    {
                        ParamNames.Add(key);
                        Params.Add(key, val);
                    }
                    if (key.Length > 0)
                    {
                        // Cuts Str to start at the key just found, so the next pass finds the
                        // following input.
                        Str = Str.Substring(Str.IndexOf(Pre + key + @"'", StringComparison.InvariantCultureIgnoreCase));
                        Str = Str.Substring(Str.IndexOf(key, StringComparison.InvariantCultureIgnoreCase));
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogError("AST10SpecialLimitData.Convert->" + ex.Message);
            }
        }
        #endregion
  }
}
