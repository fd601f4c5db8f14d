/*
 * Puts a wait step's wait time into TimeWait of a ProgramStepEx copy and returns it, leaving all
 * other fields as passed in.
 */
using Norlerex.ADSHttp.ASTCommon.XP.Structs.ProgramInfoEx;
using Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model;

namespace Norlerex.ADSHttp.AST12.XP.SequencesToProgramStepEx
{
    public static class WaitSequenceToProgramInfoEx
    {
        public static ProgramStepEx Map(Wait wait, ProgramStepEx waitSequenceEx)
        {
            waitSequenceEx.TimeWait = wait.ProgParamWait;
            return waitSequenceEx;
        }
    }
}
