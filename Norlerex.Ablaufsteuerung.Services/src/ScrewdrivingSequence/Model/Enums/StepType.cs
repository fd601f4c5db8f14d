/*
 * Lists the step types a sequence step can have. Each member carries an EnumMember text, which a
 * serializer that honors the attribute writes and reads in place of the member name. Most texts
 * match their member names. ResetOutPort and SetOutPort are both written as AssignOutputSignal,
 * and WaitInPort as WaitForInputSignal. Members are numbered from 0 in declaration order, so
 * inserting a member shifts every later number.
 */
using System.Runtime.Serialization;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model.Enums
{
    public enum StepType
    {
        [EnumMember(Value = "ClampForceDetection")]
        ClampForceDetection,

        [EnumMember(Value = "DisplayValues")]
        DisplayValues,

        [EnumMember(Value = "FastenAngle")]
        FastenAngle,

        [EnumMember(Value = "FastenDifferentialTorque")]
        FastenDifferentialTorque,

        [EnumMember(Value = "FastenExternalStop")]
        FastenExternalStop,

        [EnumMember(Value = "FastenFrictionDependent")]
        FastenFrictionDependent,

        [EnumMember(Value = "FastenTorque")]
        FastenTorque,

        [EnumMember(Value = "FastenTorqueExtended")]
        FastenTorqueExtended,

        [EnumMember(Value = "Find")]
        Find,

        [EnumMember(Value = "FrictionMeasuring")]
        FrictionMeasuring,

        [EnumMember(Value = "HoldPosition")]
        HoldPosition,

        [EnumMember(Value = "LoosenAngle")]
        LoosenAngle,

        [EnumMember(Value = "LoosenExternalStop")]
        LoosenExternalStop,

        [EnumMember(Value = "Print")]
        Print,

        [EnumMember(Value = "ProcessData")]
        ProcessData,

        [EnumMember(Value = "AssignOutputSignal")]
        ResetOutPort,

        [EnumMember(Value = "SaveValues")]
        SaveValues,

        [EnumMember(Value = "AssignOutputSignal")]
        SetOutPort,

        [EnumMember(Value = "Wait")]
        Wait,

        [EnumMember(Value = "WaitForInputSignal")]
        WaitInPort
    }
}
