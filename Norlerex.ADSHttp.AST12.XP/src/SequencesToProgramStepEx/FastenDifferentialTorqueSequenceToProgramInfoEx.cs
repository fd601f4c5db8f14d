/*
 * Copies the parameters of a differential-torque fastening sequence onto a ProgramStepEx and
 * returns it. The difference torque and its min and max limits go to the TqDiff fields. The
 * sequence's switch torque goes to TqTrshld and its start torque for speed 2 to TqTrshldSpeed2,
 * alongside the speeds, hold time and angle limits.
 */
using Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model;
using Norlerex.ADSHttp.ASTCommon.XP.Structs.ProgramInfoEx;

namespace Norlerex.ADSHttp.AST12.XP.SequencesToProgramStepEx
{
    public static class FastenDifferentialTorqueSequenceToProgramInfoEx
    {
        public static ProgramStepEx Map(FastenDifferentialTorque fastenDifferentialTorque, ProgramStepEx fastenDifferentialTorqueSequenceEx)
        {
            fastenDifferentialTorqueSequenceEx.MaxWaitTime = fastenDifferentialTorque.ProgParamMaxScrewTime;
            fastenDifferentialTorqueSequenceEx.TqDiff = fastenDifferentialTorque.ProgParamDiffTorque;
            fastenDifferentialTorqueSequenceEx.TqMinDiff = fastenDifferentialTorque.ProgParamMinDiffTorque;
            fastenDifferentialTorqueSequenceEx.TqMaxDiff = fastenDifferentialTorque.ProgParamMaxDiffTorque;
            fastenDifferentialTorqueSequenceEx.Speed1 = fastenDifferentialTorque.ProgParamSpeed1;
            fastenDifferentialTorqueSequenceEx.TqTrshldSpeed2 = fastenDifferentialTorque.ProgParamStartTorqueSpeed2;
            fastenDifferentialTorqueSequenceEx.Speed2 = fastenDifferentialTorque.ProgParamSpeed2;
            fastenDifferentialTorqueSequenceEx.TqHoldTime = fastenDifferentialTorque.ProgParamHoldTime;
            fastenDifferentialTorqueSequenceEx.TqTrshld = fastenDifferentialTorque.ProgParamSwitchTorque;
            fastenDifferentialTorqueSequenceEx.AnMin = fastenDifferentialTorque.ProgParamMinAngle;
            fastenDifferentialTorqueSequenceEx.AnMax = fastenDifferentialTorque.ProgParamMaxAngle;
            // This sequence's second final-value parameter, not a TypeFinVal, sets
            // ResultValGenerate, narrowed to sbyte.
            fastenDifferentialTorqueSequenceEx.ResultValGenerate = (sbyte)fastenDifferentialTorque.ProgParamFinalVal2;
            // Only AccRamp falls back: when the sequence ramp is null, the step keeps the ramp it
            // already had.
            fastenDifferentialTorqueSequenceEx.AccRamp = fastenDifferentialTorque.ProgParamAccRamp ?? fastenDifferentialTorqueSequenceEx.AccRamp;

            return fastenDifferentialTorqueSequenceEx;
        }
    }
}
