/*
 * Backs up system settings with the request, wait and file-writing behaviour inherited from the
 * screw-program backup, adding only the IASTBackupSysSettings interface.
 */
using Norlerex.DCON.Server;

namespace Norlerex.ADSHttp.ASTCommon.XP
{
    public class ASTBackupSysSettings : ASTBackupScrewProgs, IASTBackupSysSettings
    {
        #region Constructor
        protected ASTBackupSysSettings()
            : base()
        {
        }

        public ASTBackupSysSettings(string aURL, string aReadPostData)
            : base(aURL, aReadPostData)
        {
        }
        #endregion
    }
}
