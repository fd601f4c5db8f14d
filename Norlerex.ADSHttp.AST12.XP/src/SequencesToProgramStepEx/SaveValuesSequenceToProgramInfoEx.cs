/*
 * Returns the ProgramStepEx unchanged, so a save-values step carries only the values the caller
 * passed in, such as the CreateEmpty preset.
 */
using Norlerex.ADSHttp.ASTCommon.XP.Structs.ProgramInfoEx;
using Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model;

namespace Norlerex.ADSHttp.AST12.XP.SequencesToProgramStepEx
{
    public static class SaveValuesSequenceToProgramInfoEx
    {
        public static ProgramStepEx Map(SaveValues saveValues, ProgramStepEx saveValuesSequenceEx)
        {
            return saveValuesSequenceEx;
        }
    }
}
