/*
 * Authentication request object built on the shared HTTP base. It adds no parsing: a response
 * passed to Convert throws NotSupportedException, which the base completion handler catches and
 * logs.
 */
using System;

namespace Norlerex.ADSHttp.ASTCommon.XP
{
    public class ASTAuthenticate : ASTData, IASTAuthenticate
    {
        #region Constructor
        protected ASTAuthenticate()
            : base()
        {
        }

        public ASTAuthenticate(string aURL, string aReadPostData)
            : base(aURL, aReadPostData)
        {
        }
        #endregion

        protected override void Convert(System.IO.MemoryStream ms)
        {
            throw new NotSupportedException();
        }
    }
}
