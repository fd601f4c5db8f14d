/*
 * Maps a loosen-with-external-stop step onto a ProgramStepEx copy and returns the copy. It fills
 * the time, the angle and torque limits, the speed, the final-value type, the ramp and the trigger
 * settings.
 */
using Norlerex.ADSHttp.ASTCommon.XP.Structs.ProgramInfoEx;
using Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model;

namespace Norlerex.ADSHttp.AST12.XP.SequencesToProgramStepEx
{
    public static class LoosenExternalStopSequenceToProgramInfoEx
    {
        public static ProgramStepEx Map(LoosenExternalStop loosenExternalTorque, ProgramStepEx loosenExternalTorqueSequenceEx)
        {
            // The time lands in TimeMaxScrd, as for the plain torque step.
            loosenExternalTorqueSequenceEx.TimeMaxScrd = loosenExternalTorque.ProgParamMaxScrewTime;
            loosenExternalTorqueSequenceEx.AnMin = loosenExternalTorque.ProgParamMinAngle;
            loosenExternalTorqueSequenceEx.AnMax = loosenExternalTorque.ProgParamMaxAngle;
            loosenExternalTorqueSequenceEx.TqMin = loosenExternalTorque.ProgParamMinTorque;
            loosenExternalTorqueSequenceEx.TqMax = loosenExternalTorque.ProgParamMaxTorque;
            loosenExternalTorqueSequenceEx.Speed = loosenExternalTorque.ProgParamSpeed;

            loosenExternalTorqueSequenceEx.TypeFinVal = (sbyte)loosenExternalTorque.ProgParamFinalVal;
            // Assigned directly, so the ramp always replaces the incoming value.
            loosenExternalTorqueSequenceEx.AccRamp = loosenExternalTorque.ProgParamAccRamp;

            // Trigger type and signal level are cast to sbyte and pass unchanged only inside -128
            // to 127. The threshold in TrshldVal is copied without a cast.
            loosenExternalTorqueSequenceEx.TriggerTriggerType = (sbyte)loosenExternalTorque.ProgParamTriggerType;
            loosenExternalTorqueSequenceEx.TriggerSignalHighLow = (sbyte)loosenExternalTorque.ProgParamTriggerSignal;
            loosenExternalTorqueSequenceEx.TrshldVal = loosenExternalTorque.ProgParamThresholdValue;
            return loosenExternalTorqueSequenceEx;
        }
    }
}
