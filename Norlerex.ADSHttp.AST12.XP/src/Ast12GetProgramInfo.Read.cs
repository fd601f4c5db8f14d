using Norlerex.ADSHttp.ASTCommon.XP.Structs.ProgramInfos;

namespace Norlerex.ADSHttp.AST12.XP
{
    public partial class Ast12GetProgramInfo
    {
        /// <summary>The program of that number as the controller's screwdriving sequence gives it.</summary>
        public override object ReadProgramInfo(uint progNr)
        {
            var sequence = SequencesService.GetProgram((int)progNr).GetAwaiter().GetResult();
            var programInfo = new ProgramInfo();
            FillGeneralParameters(programInfo, sequence);
            FillProgramSteps(programInfo, sequence);
            return programInfo;
        }
    }
}
