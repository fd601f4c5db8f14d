/*
 * Fills a ProgramStepEx copy with the parameters of a plain torque fastening step and returns it;
 * fields it does not set keep their incoming values.
 */
using Norlerex.ADSHttp.ASTCommon.XP.Structs.ProgramInfoEx;
using Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model;

namespace Norlerex.ADSHttp.AST12.XP.SequencesToProgramStepEx
{
    public static class FastenTorqueSequenceToProgramInfoEx
    {
        public static ProgramStepEx Map(FastenTorque fastenTorque, ProgramStepEx fastenTorqueSequenceEx)
        {
            // Unlike the extended torque and friction-dependent mappers, this one puts the screw
            // time in TimeMaxScrd rather than MaxWaitTime.
            fastenTorqueSequenceEx.TimeMaxScrd = fastenTorque.ProgParamMaxScrewTime;
            fastenTorqueSequenceEx.TqShutOff = fastenTorque.ProgParamOffTorque;
            fastenTorqueSequenceEx.TqMin = fastenTorque.ProgParamMinTorque;
            fastenTorqueSequenceEx.TqMax = fastenTorque.ProgParamMaxTorque;
            fastenTorqueSequenceEx.Speed = fastenTorque.ProgParamSpeed;
            fastenTorqueSequenceEx.TqHoldTime = fastenTorque.ProgParamHoldTime;
            fastenTorqueSequenceEx.TqTrshld = fastenTorque.ProgParamSwitchTorque;
            fastenTorqueSequenceEx.AnMin = fastenTorque.ProgParamMinAngle;
            fastenTorqueSequenceEx.AnMax = fastenTorque.ProgParamMaxAngle;
            // Assigned without a null fallback, so the step's ramp always replaces the incoming
            // value.
            fastenTorqueSequenceEx.AccRamp = fastenTorque.ProgParamAccRamp;
            return fastenTorqueSequenceEx;
        }
    }
}
