/*
 * Copies the parameters of a fasten-angle sequence onto a ProgramStepEx and returns it. The max
 * screw time goes to MaxWaitTime, the shut-off angle to AnShutOff, and the angle and torque limits
 * to AnMin, AnMax, TqMin and TqMax. Speed, final-value type and acceleration ramp are copied as
 * well, and every field is overwritten with no fallback to the step's earlier values.
 */
using Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model;
using Norlerex.ADSHttp.ASTCommon.XP.Structs.ProgramInfoEx;

namespace Norlerex.ADSHttp.AST12.XP.SequencesToProgramStepEx
{
    public static class FastenAngleSequenceToProgramInfoEx
    {
        public static ProgramStepEx Map(FastenAngle fastenAngle, ProgramStepEx fastenAngleSequenceEx)
        {
            fastenAngleSequenceEx.MaxWaitTime = fastenAngle.ProgParamMaxScrewTime;
            fastenAngleSequenceEx.AnShutOff = fastenAngle.ProgParamOffAngle;
            fastenAngleSequenceEx.AnMin = fastenAngle.ProgParamMinAngle;
            fastenAngleSequenceEx.AnMax = fastenAngle.ProgParamMaxAngle;
            fastenAngleSequenceEx.TqMin = fastenAngle.ProgParamMinTorque;
            fastenAngleSequenceEx.TqMax = fastenAngle.ProgParamMaxTorque;
            fastenAngleSequenceEx.Speed = fastenAngle.ProgParamSpeed;
            // The final-value type is narrowed to sbyte, so values outside -128 to 127 do not
            // carry over unchanged.
            fastenAngleSequenceEx.TypeFinVal = (sbyte)fastenAngle.ProgParamFinalVal;
            fastenAngleSequenceEx.AccRamp = fastenAngle.ProgParamAccRamp;
            fastenAngleSequenceEx.Speed = fastenAngle.ProgParamSpeed;

            return fastenAngleSequenceEx;
        }
    }
}
