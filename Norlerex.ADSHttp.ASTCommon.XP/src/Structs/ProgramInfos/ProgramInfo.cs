/*
 * Packed program description: a 17-character title, direction and torque-unit bytes, a step count
 * and 20 inline two-byte steps. With ANSI characters this is 17 + 1 + 1 + 2 + 40 = 61 bytes.
 */
using System;
using System.Runtime.InteropServices;

namespace Norlerex.ADSHttp.ASTCommon.XP.Structs.ProgramInfos
{
	[Serializable]
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class ProgramInfo
	{
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
		public string HeadTitle;
        public Byte HeadDir;

        public Byte TorqueUnit;
		public UInt16 StepCount;
		
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
		public ProgramStep[] Steps;

		public ProgramInfo()
		{
			Steps = new ProgramStep[20];
		}
	}
}
