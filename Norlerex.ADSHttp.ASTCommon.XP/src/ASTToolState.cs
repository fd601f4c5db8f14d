/*
 * Tool state reader on ASTData. Convert parses nothing, Load by group and index is unsupported,
 * and Read(aPar) forwards to Read(aPar, false).
 */
using System;
using System.Collections.Generic;
using System.IO;
using Norlerex.DCON.Server;

namespace Norlerex.ADSHttp.ASTCommon.XP
{
	public class ASTToolState : ASTData
	{
		public virtual Dictionary<string, object> AllEntries { get; } = new Dictionary<string, object>();

		protected ASTToolState()
		{
		}

		public ASTToolState(String aUrl, String aReadPostData)
			: base(aUrl, aReadPostData)
		{
		}

		public override void Load(uint aGroup, uint aIndex)
		{
			throw new NotSupportedException();
		}

		public override string Read(string aPar)
		{
			return Read(aPar, false);
		}

		protected override void Convert(MemoryStream ms)
		{
		}
	}
}
