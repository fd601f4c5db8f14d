/*
 * Two-byte step entry holding a block and a number, packed so that 20 steps take 40 bytes.
 */
using System;
using System.Runtime.InteropServices;

namespace Norlerex.ADSHttp.ASTCommon.XP.Structs.ProgramInfos
{
	[Serializable]
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct ProgramStep
	{
		public Byte Block { get; set; }
		public Byte Number { get; set; }
	}
}
