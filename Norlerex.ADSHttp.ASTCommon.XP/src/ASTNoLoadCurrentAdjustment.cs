/*
 * Base for the handler that ASTCommon calls on NoLoadCurrentAdjustment read-writes. Convert and
 * Handle throw NotSupportedException, which ASTCommon reports as DeviceInvalidAccess.
 */
using System;
using System.IO;
using Norlerex.DCON.Server;

namespace Norlerex.ADSHttp.ASTCommon.XP
{
	public class ASTNoLoadCurrentAdjustment : ASTData
	{
		protected ASTNoLoadCurrentAdjustment() { }

		public ASTNoLoadCurrentAdjustment(string aURL, string aReadPostData)
			: base(aURL, aReadPostData)
		{
		}

		protected override void Convert(MemoryStream ms)
		{
			throw new NotSupportedException();
		}

		public virtual AdsErrorCode Handle(MessageBuffer msg, out byte[] resultData)
		{
			resultData = null;
			throw new NotSupportedException();
		}
	}
}
