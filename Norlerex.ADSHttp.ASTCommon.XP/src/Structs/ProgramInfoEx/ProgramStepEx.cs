/*
 * Byte layout of one extended program step, packed with no padding and using default marshalling.
 * The layout holds 36 eight-byte doubles, 2 bytes and 8 sbytes, so 298 bytes per step. Every
 * field's offset follows from the sizes of the fields before it, so inserting or retyping a field
 * shifts all later values.
 */
using System;

namespace Norlerex.ADSHttp.ASTCommon.XP.Structs.ProgramInfoEx {
  [Serializable]
  [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
  public struct ProgramStepEx {
    public byte Block;
    public byte Number;
    public double TimeMaxScrd;
    public double TqShutOff;
    public double TqMin;
    public double TqMax;
    public double TqTrshld;
    public double AnShutOff;
    public double AnMin;
    public double AnMax;
    public double TqHoldTime;
    public double Speed;
    /// <summary>
    /// The single-byte fields sit between doubles with no gap: the ten doubles from offset 2 end at
    /// 81, so TypeFinVal is at 82 and MaxWaitTime at 83.
    /// </summary>
    public sbyte TypeFinVal;
    public double MaxWaitTime;
    public sbyte InputNo;
    public sbyte OutputNO;
    public double TimeWait;
    public double TimeDisable;
    public double TimeHold;
    public double TqDiff;
    public double TqMinDiff;
    public double TqMaxDiff;
    public double Speed1;
    public double Speed2;
    public double AnStartFrictMeas;
    public double AnFrictMeas;
    public double TqTrshldSpeed2;
    public sbyte ResultValGenerate;
    public sbyte TypeFrictVal;
    public double TqTrsholdAnMeas;
    public double TqFrictMeasMin;
    public double TqFrictMeasMax;
    public double TqFrictValMin;
    public double TqFrictValMax;
    public double AccRamp;
    public double TrshldVal;
    public double Triggersignl;
    public double HeadRefCfc;
    public double TrendChnCfc;
    public double TqMinCfc;
    public double TqMaxCfc;
    public double TqRefCfc;
    public double WorkAreaCfc;
    public sbyte TriggerSignalHighLow;
    public sbyte TriggerTriggerType;
    public sbyte ResetOutPortType;
  }
}
