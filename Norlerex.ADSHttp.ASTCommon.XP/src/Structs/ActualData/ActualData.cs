/*
 * Defines the byte layout of the latest final tightening result. Every struct is sequential with
 * Pack = 1, so fields follow each other with no padding, and the field order and marshalled sizes
 * fix every offset. Reordering or retyping a field shifts all later fields. The enums are
 * short-backed to match their I2 fields.
 */
using System;

namespace Norlerex.ADSHttp.ASTCommon.XP.Structs.ActualData {
  #region LatestFinalValueModel

  /// <summary>
  /// Torque unit code, stored as a 2-byte value in LatestFinalValuesTorqueMeasurement.Unit.
  /// </summary>
  public enum LatestFinalValueUnit : short {
    /// <summary>
    /// Newtonmeter
    /// </summary>
    Nm = 0,
    /// <summary>
    /// Newton-centimeters
    /// </summary>
    Ncm = 1,
    /// <summary>
    /// Foot-pound
    /// </summary>
    Ftlb = 2,
    /// <summary>
    /// Inch-pound
    /// </summary>
    Inlb = 3,
    /// <summary>
    /// Inch-ounce
    /// </summary>
    Inoz = 4,
    /// <summary>
    /// Kilogram-force meter
    /// </summary>
    Kgm = 5,
    /// <summary>
    /// Kilogram-force centimeters
    /// </summary>
    Kgcm = 6
  }

  public enum LatestFinalValueProcessState : short {
    Ok = 0,
    NotOk = 1
  }

  /// <summary>
  /// Header of a result, 278 bytes: 4 + 4 + 2 + 8 + 4 + 256.
  /// </summary>
  [Serializable]
  [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
  public struct LatestFinalValueGeneral {
    /// <summary>
    /// Yyyymmdd
    /// </summary>
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int CreationDate;
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int SequenceNumber;
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I2)]
    public LatestFinalValueProcessState State;
    /// <summary>
    /// Time_between_start_of_screw_and_ok_state
    /// </summary>
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.R8)]
    public double DurationMs;
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int ErrorCode;
    /// <summary>
    /// Fixed 256-byte text field that takes the same space whatever the message length.
    /// </summary>
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 256)]
    public string ErrorText;
  }

  /// <summary>
  /// One step of a result, 75 bytes: StepNumber 4, Torque 34, Angle 35 and State 2.
  /// </summary>
  [Serializable]
  [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
  public struct LatestFinalValueStep {
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int StepNumber;
    /// <summary>
    /// Nested structs are laid out inline, directly after StepNumber.
    /// </summary>
    public LatestFinalValuesTorqueMeasurement Torque;
    public LatestFinalValuesAngleMeasurement Angle;
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I2)]
    public LatestFinalValueProcessState State;
  }

  /// <summary>
  /// Target value with its lower and upper limits: three 8-byte doubles, 24 bytes.
  /// </summary>
  [Serializable]
  [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
  public struct LatestFinalValuesTargetRange {
    /// <summary>
    /// Same_unit_as_value
    /// </summary>
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.R8)]
    public double Target;
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.R8)]
    public double Lower;
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.R8)]
    public double Upper;
  }

  /// <summary>
  /// A 2-byte unit code, an 8-byte value and a 24-byte range, 34 bytes in all.
  /// </summary>
  [Serializable]
  [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
  public struct LatestFinalValuesTorqueMeasurement {
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I2)]
    public LatestFinalValueUnit Unit;
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.R8)]
    public double Value;
    public LatestFinalValuesTargetRange Target;
  }

  /// <summary>
  /// Unlike torque, the unit here is a 3-byte text field, which makes this struct 35 bytes.
  /// </summary>
  [Serializable]
  [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
  public struct LatestFinalValuesAngleMeasurement {
    /// <summary>
    /// Non_codepage_english_only
    /// </summary>
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 3)]
    public string Unit;
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.R8)]
    public double Value;
    public LatestFinalValuesTargetRange Target;
  }
  #endregion
}
