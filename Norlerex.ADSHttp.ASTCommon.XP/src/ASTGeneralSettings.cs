/*
 * General settings reader on ASTData whose Convert ignores the response, so nothing is parsed
 * here.
 */
using System.IO;

namespace Norlerex.ADSHttp.ASTCommon.XP
{
	public class ASTGeneralSettings : ASTData, IASTGeneralSettings
	{
		protected ASTGeneralSettings() { }

		public ASTGeneralSettings(string aURL, string aReadPostData) : base(aURL, aReadPostData) { }

		protected override void Convert(MemoryStream ms) { }
	}
}
