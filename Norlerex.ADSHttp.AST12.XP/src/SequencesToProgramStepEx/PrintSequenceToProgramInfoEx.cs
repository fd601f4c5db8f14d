/*
 * Returns the given ProgramStepEx untouched, so a print step is sent as whatever the caller passed
 * in, normally the CreateEmpty preset.
 */
using Norlerex.ADSHttp.ASTCommon.XP.Structs.ProgramInfoEx;
using Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model;

namespace Norlerex.ADSHttp.AST12.XP.SequencesToProgramStepEx
{
    public static class PrintSequenceToProgramInfoEx
    {
        public static ProgramStepEx Map(Print print, ProgramStepEx printSequenceEx)
        {
            return printSequenceEx;
        }
    }
}
