/*
 * Copies the parameters of a friction-dependent fastening step into the matching fields of a
 * ProgramStepEx and returns it. The struct arrives by value, so the method fills its own copy and
 * the caller must keep the return value, as ProgramStepExFactory.CreateBySequenceStep does by
 * reassigning result.
 */
using Norlerex.ADSHttp.ASTCommon.XP.Structs.ProgramInfoEx;
using Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model;

namespace Norlerex.ADSHttp.AST12.XP.SequencesToProgramStepEx
{
    public static class FastenFrictionDependentSequenceToProgramInfoEx
    {
        /// <summary>
        /// Every field not named below keeps the value it had in the passed-in struct.
        /// </summary>
        public static ProgramStepEx Map(FastenFrictionDependent fastenFrictionDependent, ProgramStepEx fastenFrictionDependentSequenceEx)
        {
            fastenFrictionDependentSequenceEx.MaxWaitTime = fastenFrictionDependent.ProgParamMaxScrewTime;
            fastenFrictionDependentSequenceEx.TqTrsholdAnMeas = fastenFrictionDependent.ProgParamStartTorqueAngle;
            fastenFrictionDependentSequenceEx.AnStartFrictMeas = fastenFrictionDependent.ProgParamStartAngle;
            fastenFrictionDependentSequenceEx.Speed1 = fastenFrictionDependent.ProgParamSpeed1;
            fastenFrictionDependentSequenceEx.AnFrictMeas = fastenFrictionDependent.ProgParamAngleRange;

            // The cast keeps the value unchanged only inside the sbyte range of -128 to 127.
            fastenFrictionDependentSequenceEx.TypeFrictVal = (sbyte)fastenFrictionDependent.ProgParamFinalFrict;
            fastenFrictionDependentSequenceEx.TqFrictMeasMin = fastenFrictionDependent.ProgParamMinFrictTorque;
            fastenFrictionDependentSequenceEx.TqFrictMeasMax = fastenFrictionDependent.ProgParamMaxFrictTorque;
            fastenFrictionDependentSequenceEx.TqFrictValMin = fastenFrictionDependent.ProgParamMinFrictVal;
            fastenFrictionDependentSequenceEx.TqFrictValMax = fastenFrictionDependent.ProgParamMaxFrictVal;
            fastenFrictionDependentSequenceEx.TqTrshldSpeed2 = fastenFrictionDependent.ProgParamStartTorqueSpeed2;
            fastenFrictionDependentSequenceEx.Speed2 = fastenFrictionDependent.ProgParamSpeed2;
            fastenFrictionDependentSequenceEx.TqDiff = fastenFrictionDependent.ProgParamDiffTorque;
            fastenFrictionDependentSequenceEx.TqMinDiff = fastenFrictionDependent.ProgParamMinDiffTorque;
            fastenFrictionDependentSequenceEx.TqMaxDiff = fastenFrictionDependent.ProgParamMaxDiffTorque;
            fastenFrictionDependentSequenceEx.AnMin = fastenFrictionDependent.ProgParamMinAngle;
            fastenFrictionDependentSequenceEx.AnMax = fastenFrictionDependent.ProgParamMaxAngle;
            fastenFrictionDependentSequenceEx.TqHoldTime = fastenFrictionDependent.ProgParamHoldTime;
            // ProgParamFinalVal2 becomes ResultValGenerate, again through an sbyte cast with the
            // same -128 to 127 limit.
            fastenFrictionDependentSequenceEx.ResultValGenerate = (sbyte)fastenFrictionDependent.ProgParamFinalVal2;
            // A null ramp leaves AccRamp as it came in, so with a struct from
            // ProgramStepExFactory.CreateEmpty the field keeps that preset. Any non-null value
            // replaces it.
            fastenFrictionDependentSequenceEx.AccRamp = fastenFrictionDependent.ProgParamAccRamp ?? fastenFrictionDependentSequenceEx.AccRamp;

            return fastenFrictionDependentSequenceEx;
        }
    }
}
