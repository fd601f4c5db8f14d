/*
 * Maps a friction measuring step onto a ProgramStepEx copy and returns the copy. It fills the
 * angle range, the friction torque and value limits, the speed, the time and the ramp.
 */
using Norlerex.ADSHttp.ASTCommon.XP.Structs.ProgramInfoEx;
using Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model;

namespace Norlerex.ADSHttp.AST12.XP.SequencesToProgramStepEx
{
    public static class FrictionMeasuringSequenceToProgramInfoEx
    {
        public static ProgramStepEx Map(FrictionMeasuring frictionMeasuring, ProgramStepEx frictionMeasuringSequenceEx)
        {
            // The time goes to MaxWaitTime, as in the friction-dependent fastening mapper.
            frictionMeasuringSequenceEx.MaxWaitTime = frictionMeasuring.ProgParamMaxScrewTime;
            frictionMeasuringSequenceEx.AnFrictMeas = frictionMeasuring.ProgParamAngleRange;

            // Cast to sbyte, so only values from -128 to 127 pass unchanged.
            frictionMeasuringSequenceEx.TypeFrictVal = (sbyte)frictionMeasuring.ProgParamFinalFrict;
            //friction measment
            frictionMeasuringSequenceEx.TqFrictMeasMin = frictionMeasuring.ProgParamMinFrictTorque;
            frictionMeasuringSequenceEx.TqFrictMeasMax = frictionMeasuring.ProgParamMaxFrictTorque;
            //friction value generate
            frictionMeasuringSequenceEx.TqFrictValMin = frictionMeasuring.ProgParamMinFrictVal;
            frictionMeasuringSequenceEx.TqFrictValMax = frictionMeasuring.ProgParamMaxFrictVal;
            // A single Speed, not Speed1 as in the friction-dependent fastening step.
            frictionMeasuringSequenceEx.Speed = frictionMeasuring.ProgParamSpeed;

            // A null ramp keeps the incoming AccRamp, for example the CreateEmpty preset.
            frictionMeasuringSequenceEx.AccRamp = frictionMeasuring.ProgParamAccRamp ?? frictionMeasuringSequenceEx.AccRamp;

            return frictionMeasuringSequenceEx;
        }
    }
}
