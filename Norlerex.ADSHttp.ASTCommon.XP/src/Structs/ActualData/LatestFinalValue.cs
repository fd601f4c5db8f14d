/*
 * Packed, sequential layout for the latest final values returned by binary reads: a general block,
 * a step count and 20 inline steps. The constructor allocates all 20 steps, so the array matches
 * the declared marshalled size.
 */
using System;
using System.Runtime.InteropServices;

namespace Norlerex.ADSHttp.ASTCommon.XP.Structs.ActualData
{
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class LatestFinalValue
    {
        public LatestFinalValueGeneral General;

        public UInt16 StepCount;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
        public LatestFinalValueStep[] Steps;

        public LatestFinalValue()
        {
            Steps = new LatestFinalValueStep[20];
        }
    }
}
