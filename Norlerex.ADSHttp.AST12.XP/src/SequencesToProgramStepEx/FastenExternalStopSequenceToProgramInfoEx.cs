/*
 * Copies the parameters of an external-stop fastening sequence onto a ProgramStepEx and returns
 * it, including trigger type, trigger signal level and threshold value. Every field is
 * overwritten, and none keeps the step's earlier value.
 */
using Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model;
using Norlerex.ADSHttp.ASTCommon.XP.Structs.ProgramInfoEx;

namespace Norlerex.ADSHttp.AST12.XP.SequencesToProgramStepEx
{
    public static class FastenExternalStopSequenceToProgramInfoEx
    {
        public static ProgramStepEx Map(FastenExternalStop fastenExternalStop, ProgramStepEx fastenExternalStopSequenceEx)
        {
            // Unlike the other sequence mappings here, the maximum screw time goes to TimeMaxScrd
            // rather than MaxWaitTime.
            fastenExternalStopSequenceEx.TimeMaxScrd = fastenExternalStop.ProgParamMaxScrewTime;
            fastenExternalStopSequenceEx.AnMin = fastenExternalStop.ProgParamMinAngle;
            fastenExternalStopSequenceEx.AnMax = fastenExternalStop.ProgParamMaxAngle;
            fastenExternalStopSequenceEx.TqMin = fastenExternalStop.ProgParamMinTorque;
            fastenExternalStopSequenceEx.TqMax = fastenExternalStop.ProgParamMaxTorque;
            fastenExternalStopSequenceEx.Speed = fastenExternalStop.ProgParamSpeed;
            fastenExternalStopSequenceEx.TypeFinVal = (sbyte)fastenExternalStop.ProgParamFinalVal;
            fastenExternalStopSequenceEx.AccRamp = fastenExternalStop.ProgParamAccRamp;
            // Final-value type, trigger type and trigger signal are each narrowed to sbyte,
            // keeping their values only within -128 to 127.
            fastenExternalStopSequenceEx.TriggerTriggerType =(sbyte)fastenExternalStop.ProgParamTriggerType;
            fastenExternalStopSequenceEx.TriggerSignalHighLow = (sbyte)fastenExternalStop.ProgParamTriggerSignal;
            fastenExternalStopSequenceEx.TrshldVal = fastenExternalStop.ProgParamThresholdValue;
            return fastenExternalStopSequenceEx;
        }
    }
}
