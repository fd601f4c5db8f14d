/*
 * Fetches the controller's current-values page as text. Read refuses to start if the shared HTTP
 * handler is busy, starts a request, and waits until the completion handler has run Convert, which
 * decodes the response stream into Html. Read then returns that text. It returns an empty string
 * if the handler is busy, the wait times out or anything else throws.
 */
using System;

namespace Norlerex.ADSHttp.ASTCommon.XP
{
    /// <summary>
    ///  get current values
    /// </summary>
    public class ASTActualData : ASTData, IASTActualData
    {
        #region Constructor
        protected ASTActualData() : base()
        {
        }

        public ASTActualData(string aURL, string aReadPostData)
            : base(aURL, aReadPostData)
        {
        }
        #endregion

        /// <summary>
        /// Read all values
        /// </summary>
        /// <param name="aPar"></param>
        /// <returns></returns>
        public override string Read(string aPar)
        {
            try
            {
                CheckBusy();
                Load();
                WaitForLoaded(10000);
                return Html;
            }
            catch (Exception ex)
            {
                Norlerex.DCON.Server.Logger.LogError("ASTActualData.Read->"+ ex.Message);
                return string.Empty;
            }
        }

        protected override void Convert(System.IO.MemoryStream ms)
        {
            try
            {
                Html = HtmlToString(ms);
            }
            catch (Exception ex)
            {
                Norlerex.DCON.Server.Logger.LogError("ASTActualData.Convert->"+ex.Message);
            }
        }
    }
}
