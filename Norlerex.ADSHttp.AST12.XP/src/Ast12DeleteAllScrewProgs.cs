/*
 * Deletes every screwdriving program on the controller through the sequences service. A thrown
 * error is logged and turned into false.
 */
using System;
using System.ComponentModel.Composition;
using Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence;
using Norlerex.ADSHttp.ASTCommon.XP;
using Norlerex.ADSHttp.ASTCommon.XP.AST10;
using Norlerex.DCON.Server;

namespace Norlerex.ADSHttp.AST12.XP
{
    [Export(typeof(IASTDeleteAllScrewProgs))]
    public class Ast12DeleteAllScrewProgs : AST10DeleteAllScrewProgs
    {
        private readonly IScrewdrivingSequencesService ScrewdrivingSequencesService;

        [ImportingConstructor]
        public Ast12DeleteAllScrewProgs(IScrewdrivingSequencesService screwdrivingSequencesService)
        {
            ScrewdrivingSequencesService = screwdrivingSequencesService;
        }
        public override bool DeleteAllPrograms()
        {
            try
            {
                // GetAwaiter().GetResult() blocks until the deletion completes and rethrows the
                // service's own exception. That keeps the logged message readable.
                ScrewdrivingSequencesService.DeleteAllPrograms().GetAwaiter().GetResult();
                return true;
            }
            catch (Exception e)
            {
                Logger.LogError($"AST12DeleteAllScrewProgs.deleteAllPrograms->{e.Message}");
                return false;
            }
        }
    }
}
