/*
 * Copies a find step's time, shut-off angle and torque, maximum torque, speed, final-value type
 * and ramp into a ProgramStepEx copy and returns it.
 */
using Norlerex.ADSHttp.ASTCommon.XP.Structs.ProgramInfoEx;
using Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model;

namespace Norlerex.ADSHttp.AST12.XP.SequencesToProgramStepEx
{
    public static class FindSequenceToProgramInfoEx
    {
        public static ProgramStepEx Map(Find find, ProgramStepEx findSequenceEx)
        {
            findSequenceEx.MaxWaitTime = find.ProgParamMaxScrewTime;
            findSequenceEx.AnShutOff = find.ProgParamOffAngle;
            findSequenceEx.TqShutOff = find.ProgParamOffTorque;
            findSequenceEx.TqMax = find.ProgParamMaxTorque;
            findSequenceEx.Speed = find.ProgParamSpeed;

            // Because of the sbyte cast, the value arrives unchanged only inside -128 to 127.
            findSequenceEx.TypeFinVal = (sbyte)find.ProgParamFinalVal;
            // A null ramp keeps the incoming AccRamp.
            findSequenceEx.AccRamp = find.ProgParamAccRamp ?? findSequenceEx.AccRamp;
            return findSequenceEx;
        }
    }
}
