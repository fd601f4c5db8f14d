using System;
using Norlerex.ADSHttp.ASTCommon.XP.Structs.ProgramInfoEx;
using Norlerex.DCON.Server;

namespace Norlerex.ADSHttp.AST12.XP
{
    public partial class Ast12GetProgramInfoEx
    {
        /// <summary>The program of that number with its step parameters; null when the controller has none.</summary>
        public override object ReadProgramInfoEx(uint progNr)
        {
            try
            {
                var sequence = SequencesService.GetProgram((int)progNr).GetAwaiter().GetResult();
                var programInfoEx = new ProgramInfoEx();
                FillGeneralParameters(programInfoEx, sequence);
                FillProgramSteps(programInfoEx, sequence);
                return programInfoEx;
            }
            catch (Exception ex)
            {
                Logger.LogError("[Ast12GetProgramInfoEx] " + ex.Message);
                return null;
            }
        }
    }
}
