using System;
using Norlerex.ADSHttp.AST12.XP.Helper;
using Norlerex.DCON.Server;

namespace Norlerex.ADSHttp.AST12.XP
{
    public partial class Ast12RestoreScrewdrivingProgs
    {
        /// <summary>Has the controller take the screwdriving sequences of the backup file.</summary>
        public override bool Restore(string sPath)
        {
            try
            {
                if (!FileSystem.File.Exists(sPath))
                {
                    return false;
                }
                var request = RestHelper.RestoreRequestFor(FileSystem, sPath);
                request.ScrewdrivingSequences = true;
                BackupService.RestoreBackup(request).GetAwaiter().GetResult();
                return true;
            }
            catch (Exception ex)
            {
                Logger.LogError("[Ast12RestoreScrewdrivingProgs.Restore] " + ex.Message);
                return false;
            }
        }
    }
}
