/*
 * Copies the parameters of a clamp-force-detection sequence onto a ProgramStepEx and returns that
 * step. Most values are copied directly, and the maximum screw time goes to MaxWaitTime. The
 * fields with a Cfc suffix receive the head reference, trend channel, head torque limits, torque
 * reference and working range.
 */
using Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model;
using Norlerex.ADSHttp.ASTCommon.XP.Structs.ProgramInfoEx;

namespace Norlerex.ADSHttp.AST12.XP.SequencesToProgramStepEx
{
    public static class ClampForceDetectionSequenceToProgramInfoEx
    {
        public static ProgramStepEx Map(ClampForceDetection clampForceDetection, ProgramStepEx clampForceDetectionSequenceEx)
        {
            clampForceDetectionSequenceEx.MaxWaitTime = clampForceDetection.ProgParamMaxScrewTime;
            clampForceDetectionSequenceEx.TqMax = clampForceDetection.ProgParamMaxTorque;
            // Speed1, Speed2 and AccRamp use ?? so that a null sequence value keeps what the step
            // already held; for example, a null ProgParamSpeed1 leaves the step's Speed1
            // unchanged.
            clampForceDetectionSequenceEx.Speed1 = clampForceDetection.ProgParamSpeed1 ?? clampForceDetectionSequenceEx.Speed1;
            clampForceDetectionSequenceEx.Speed2 = clampForceDetection.ProgParamSpeed2 ?? clampForceDetectionSequenceEx.Speed2;
            clampForceDetectionSequenceEx.HeadRefCfc = clampForceDetection.ProgParamHeadReference;
            clampForceDetectionSequenceEx.TrendChnCfc = clampForceDetection.ProgParamHeadTrendChannel;
            clampForceDetectionSequenceEx.AnMin = clampForceDetection.ProgParamMinAngle;
            clampForceDetectionSequenceEx.AnMax = clampForceDetection.ProgParamMaxAngle;
            clampForceDetectionSequenceEx.TqMinCfc = clampForceDetection.ProgParamHeadTorqueMin;
            clampForceDetectionSequenceEx.TqMaxCfc = clampForceDetection.ProgParamHeadTorqueMax;
            // The final-value type is narrowed to sbyte, so it carries over unchanged only within
            // -128 to 127.
            clampForceDetectionSequenceEx.TypeFinVal = (sbyte)clampForceDetection.ProgParamFinalVal;
            clampForceDetectionSequenceEx.AccRamp = clampForceDetection.ProgParamAccRamp ?? clampForceDetectionSequenceEx.AccRamp;
            clampForceDetectionSequenceEx.TqRefCfc = clampForceDetection.ProgParamHeadTorqueReference;
            clampForceDetectionSequenceEx.WorkAreaCfc = clampForceDetection.ProgParamWorkingRange;

            return clampForceDetectionSequenceEx;
        }
    }
}
