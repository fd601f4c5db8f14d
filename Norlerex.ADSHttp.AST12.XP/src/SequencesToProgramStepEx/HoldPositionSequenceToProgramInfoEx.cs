/*
 * Copies the position hold time of a hold-position step into TimeHold of a ProgramStepEx copy and
 * returns it; every other field stays as passed in.
 */
using Norlerex.ADSHttp.ASTCommon.XP.Structs.ProgramInfoEx;
using Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model;

namespace Norlerex.ADSHttp.AST12.XP.SequencesToProgramStepEx
{
    public static class HoldPositionSequenceToProgramInfoEx
    {
        public static ProgramStepEx Map(HoldPosition holdPosition, ProgramStepEx holdPositionSequenceEx)
        {
            holdPositionSequenceEx.TimeHold = holdPosition.ProgParamPosHoldTime;
            return holdPositionSequenceEx;
        }
    }
}
