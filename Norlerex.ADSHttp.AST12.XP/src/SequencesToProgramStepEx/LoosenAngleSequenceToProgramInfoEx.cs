/*
 * Transfers a loosen-by-angle step's time, shut-off angle, angle and torque limits, speed,
 * final-value type and ramp into a ProgramStepEx copy and returns it.
 */
using Norlerex.ADSHttp.ASTCommon.XP.Structs.ProgramInfoEx;
using Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model;

namespace Norlerex.ADSHttp.AST12.XP.SequencesToProgramStepEx
{
    public static class LoosenAngleSequenceToProgramInfoEx
    {
        public static ProgramStepEx Map(LoosenAngle loosenAngle, ProgramStepEx loosenAngleSequenceEx)
        {
            loosenAngleSequenceEx.MaxWaitTime = loosenAngle.ProgParamMaxScrewTime;
            loosenAngleSequenceEx.AnShutOff = loosenAngle.ProgParamOffAngle;
            loosenAngleSequenceEx.AnMin = loosenAngle.ProgParamMinAngle;
            loosenAngleSequenceEx.AnMax = loosenAngle.ProgParamMaxAngle;
            loosenAngleSequenceEx.TqMin = loosenAngle.ProgParamMinTorque;
            loosenAngleSequenceEx.TqMax = loosenAngle.ProgParamMaxTorque;
            loosenAngleSequenceEx.Speed = loosenAngle.ProgParamSpeed;

            // Values outside -128 to 127 do not survive the sbyte cast unchanged.
            loosenAngleSequenceEx.TypeFinVal = (sbyte)loosenAngle.ProgParamFinalVal;
            // There is no null fallback here, so the step's ramp always overwrites the incoming
            // value.
            loosenAngleSequenceEx.AccRamp = loosenAngle.ProgParamAccRamp;
            return loosenAngleSequenceEx;
        }
    }
}
