/*
 * Detects which controller model answers at the URL by scanning the returned page for known model
 * names. CheckType refuses to start if the handler is busy, sends the request and waits. When the
 * response arrives, the completion handler runs Convert, which decodes the page and stores the
 * first name found in Typ. CheckType then returns Typ, or an empty string on any exception.
 */
using System;

namespace Norlerex.ADSHttp.ASTCommon.XP
{
    public class ASTCheckData : ASTData
    {
        #region Constructor
        protected ASTCheckData()
            : base()
        {
        }

        public ASTCheckData(string aURL, string aReadPostData)
            : base(aURL, aReadPostData)
        {
        }
        #endregion

        public String Typ { get; private set; }

        public string CheckType()
        {
            try
            {
                // Check whether the Handler is busy
                CheckBusy();

                WThread.Request(Url, ReadPostData, ref Client);

                // warten bis daten geholt
                WaitForLoaded(10000);

                return Typ;
            }
            catch (Exception ex)
            {
                Norlerex.DCON.Server.Logger.LogError("ASTCheckData.CheckType->" + ex.Message);
                return string.Empty;
            }
        }

        protected override void Convert(System.IO.MemoryStream ms)
        {
            try
            {
                Html = HtmlToString(ms);

                if (string.IsNullOrEmpty(Html))
                {
                    return;
                }

                // Names are tried in this order and the first match wins. ComCenter 10 is stored
                // as CC10 rather than as the searched text. If no name is found, Typ keeps its
                // earlier value.
                if (CheckType("AST10"))
                {
                    return;
                }
                if (CheckType("AST11"))
                {
                    return;
                }
                if (CheckType("AST12"))
                {
                    return;
                }
                if (CheckType("AST40"))
                {
                    return;
                }
                if (CheckType("ASTi40"))
                {
                    return;
                }
                if (CheckType("ComCenter 10"))
                {
                    Typ = "CC10";
                    return;
                }
            }
            catch (Exception ex)
            {
                Norlerex.DCON.Server.Logger.LogError("ASTCheckData.Convert->" + ex.Message);
            }
        }

        private bool CheckType(string typ)
        {
            // The search ignores case under the current culture, and only a match at index 1 or
            // later counts.
            int i = Html.IndexOf(typ, StringComparison.CurrentCultureIgnoreCase);
            if (i > 0)
            {
                Typ = typ;
                return true;
            }
            return false;
        }
    }
}
