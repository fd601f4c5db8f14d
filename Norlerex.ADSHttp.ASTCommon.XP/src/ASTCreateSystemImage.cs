/*
 * Create ignores its arguments, sends no request and returns a new result whose ErrorCode is 0.
 * Convert reads nothing from the response, so a completed request only marks the data as loaded.
 */
using System;

namespace Norlerex.ADSHttp.ASTCommon.XP
{
    public class ASTCreateSystemImage : ASTData, IASTCreateSystemImage
    {
        #region Constructor
        protected ASTCreateSystemImage()
            : base()
        {
        }

        public ASTCreateSystemImage(string aURL, string aReadPostData)
            : base(aURL, aReadPostData)
        {
        }
        #endregion

        public virtual AST12.CreateSystemImageResult Create(string targetFileName, bool withPrograms, bool withFinalValues, bool withCurveData)
        {
            return new AST12.CreateSystemImageResult(){ ErrorCode = 0 };
        }

        protected override void Convert(System.IO.MemoryStream ms)
        {
        }
    }
}
