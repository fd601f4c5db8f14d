/*
 * Registers program-data access for MEF. The screwdriving sequences service it receives is stored
 * in a read-only field.
 */
using System.ComponentModel.Composition;
using Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence;
using Norlerex.ADSHttp.ASTCommon.XP;

namespace Norlerex.ADSHttp.AST12.XP
{
    [Export(typeof(IASTProgData))]
    public class Ast12ProgData : ASTProgData
    {
        private readonly IScrewdrivingSequencesService SequencesService;

        [ImportingConstructor]
        public Ast12ProgData(IScrewdrivingSequencesService sequencesService)
        {
            SequencesService = sequencesService;
        }
    }
}
