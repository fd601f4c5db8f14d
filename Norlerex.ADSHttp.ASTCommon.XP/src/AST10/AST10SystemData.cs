/*
 * Reads and writes controller system settings through web requests. Convert fills Params and
 * ParamNames from a response page of jQuery-style input assignments. Write posts one name=value
 * pair and reads the reply from Html, which Convert sets. On an acknowledged reply, Write updates
 * Params so the cached value matches what was sent.
 */
namespace Norlerex.ADSHttp.ASTCommon.XP.AST10 {
  using System;
  using System.Collections.Generic;
  using System.IO;
  using System.Text;
  using Norlerex.DCON.Server;

  public class AST10SystemData : ASTData {
    protected string writePostData;
    public virtual Dictionary<string, object> AllEntries { get; } = new Dictionary<string, object>();
    #region cTor
    protected AST10SystemData() {
    }

    public AST10SystemData(string aURL, string aReadPostData, string aWritePostData)
        : base(aURL, aReadPostData) {
      writePostData = aWritePostData;
    }
    #endregion cTor

    #region PUBLIC Methods
    public virtual bool Write(string aPar, string aVal) {
      try {
        bool res = false;
        Html = "";
        CheckBusy();
        // Appends the pair to the write template: cmd=set with aPar lang and aVal 2 posts
        // cmd=set&lang=2.
        WThread.Request(Url,
            writePostData + "&" + aPar + "=" + aVal,
            ref Client);
        WaitForLoaded(10000);
        if (string.IsNullOrEmpty(Html)) {
          return false;
        }

        // Only a reply starting with "! 0" counts as success; any other text leaves Params
        // unchanged and returns false.
        if (Html.IndexOf("! 0", StringComparison.InvariantCultureIgnoreCase) == 0) {
          Params[aPar] = aVal;
          res = true;
        }
        return res;
      } catch (Exception ex) {
        Logger.LogError("AST10SystemData.Write->" + ex.Message);
        return false;
      }
    }
    #endregion

    #region PROTECTED Methods
    protected override void Convert(MemoryStream ms) {
      try {
        Params.Clear();
        ParamNames.Clear();
        var buf = new byte[12000];
        // A single Read of at most 12000 bytes is decoded as UTF-8.
        var len = ms.Read(buf, 0, buf.Length);
        Html = Encoding.UTF8.GetString(buf, 0, len);

        if (string.IsNullOrEmpty(Html)) {
          return;
        }
        string str = Html;
        const string Pre = @"$(""form[name='MainForm'] input[name='";
        const string Post = @"']"").val(""";
        const string Post2 = @"'][value='";

        const string EndDel = "'";
        const string EndDel2 = @"""";
        // Narrows the text to the span from the first Pre to the first semicolon after the last
        // Pre. If Pre is absent, the index calls throw, and the catch logs it with Params left
        // empty.
        int strAnfang = str.IndexOf(Pre, StringComparison.InvariantCultureIgnoreCase);
        int strLastPreIndex = str.LastIndexOf(Pre, StringComparison.InvariantCultureIgnoreCase);
        int strEnde = str.IndexOf(";", strLastPreIndex, StringComparison.Ordinal);
        str = str.Substring(strAnfang, strEnde - strAnfang);
        var key = @"-";
        while (key.Length > 0) {
          key = GetKeyValue(Pre, str, EndDel);
          var val = GetKeyValue(Pre + key + Post, str, EndDel2);
          if (key.Length > 0 && val.Length == 0) {
            // When no .val("…") value is found, falls back to the input[name='key'][value='…']
            // form, ending at a single quote.
            val = GetKeyValue(Pre + key + Post2, str, EndDel);
          }
          if (key.Length > 0 && val.Length > 0) {
            if (!ParamNames.Contains(key)) {
              ParamNames.Add(key);
            }
            // Indexer assignment lets a later duplicate key overwrite the earlier value without
            // throwing.
            Params[key] = val;
          }
          if (key.Length > 0) {
            str = str.Substring(str.IndexOf(Pre + key + @"'", StringComparison.InvariantCultureIgnoreCase));
            str = str.Substring(str.IndexOf(key, StringComparison.InvariantCultureIgnoreCase));
          }
        }
      } catch (Exception ex) {
        Logger.LogError("AST10SystemData.Convert->" + ex.Message);
      }
    }
    #endregion
  }
}
