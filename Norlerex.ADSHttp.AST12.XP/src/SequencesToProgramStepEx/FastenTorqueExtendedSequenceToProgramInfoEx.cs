/*
 * Writes the fields of an extended torque fastening step into a ProgramStepEx copy and returns
 * that copy, leaving every other field as passed in.
 */
using Norlerex.ADSHttp.ASTCommon.XP.Structs.ProgramInfoEx;
using Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model;

namespace Norlerex.ADSHttp.AST12.XP.SequencesToProgramStepEx
{
    public static class FastenTorqueExtendedSequenceToProgramInfoEx
    {
        public static ProgramStepEx Map(FastenTorqueExtended fastenTorqueExtended, ProgramStepEx fastenTorqueExtendedSequenceEx)
        {
            // The maximum screw time goes to MaxWaitTime here, while the plain torque mapper
            // writes it to TimeMaxScrd.
            fastenTorqueExtendedSequenceEx.MaxWaitTime = fastenTorqueExtended.ProgParamMaxScrewTime;

            // Shut-off, minimum and maximum torque map one to one onto TqShutOff, TqMin and TqMax.
            fastenTorqueExtendedSequenceEx.TqShutOff = fastenTorqueExtended.ProgParamOffTorque;
            fastenTorqueExtendedSequenceEx.TqMin = fastenTorqueExtended.ProgParamMinTorque;
            fastenTorqueExtendedSequenceEx.TqMax = fastenTorqueExtended.ProgParamMaxTorque;
            fastenTorqueExtendedSequenceEx.Speed1 = fastenTorqueExtended.ProgParamSpeed1;
            fastenTorqueExtendedSequenceEx.TqTrshldSpeed2 = fastenTorqueExtended.ProgParamStartTorqueSpeed2;
            fastenTorqueExtendedSequenceEx.Speed2 = fastenTorqueExtended.ProgParamSpeed2;
            fastenTorqueExtendedSequenceEx.TqHoldTime = fastenTorqueExtended.ProgParamHoldTime;
            fastenTorqueExtendedSequenceEx.TqTrshld = fastenTorqueExtended.ProgParamSwitchTorque;
            fastenTorqueExtendedSequenceEx.AnMin = fastenTorqueExtended.ProgParamMinAngle;
            fastenTorqueExtendedSequenceEx.AnMax = fastenTorqueExtended.ProgParamMaxAngle;
            // A null ramp keeps the incoming AccRamp, for example the CreateEmpty preset; only a
            // non-null value overwrites it.
            fastenTorqueExtendedSequenceEx.AccRamp = fastenTorqueExtended.ProgParamAccRamp ?? fastenTorqueExtendedSequenceEx.AccRamp;

            return fastenTorqueExtendedSequenceEx;
        }
    }
}
