/*
 * Packed extended program description: a 17-character title field, direction, feed and torque-unit
 * bytes, a step count, and 20 inline extended steps allocated by the constructor.
 */
using System;
using System.Runtime.InteropServices;

namespace Norlerex.ADSHttp.ASTCommon.XP.Structs.ProgramInfoEx
{
	[Serializable]
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class ProgramInfoEx
	{
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
		public string HeadTitle;
        public Byte HeadDir;
        public Byte HeadFeed;

        public Byte TorqueUnit;
		public UInt16 StepCount;
		
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
		public ProgramStepEx[] Steps;

		public ProgramInfoEx()
		{
			Steps = new ProgramStepEx[20];
		}
	}
}
