using System;

namespace Norlerex.ADSHttp.ASTCommon.XP
{
    /// <summary>
    ///  backup screw programs
    /// </summary>
    public class ASTBackupScrewProgs : ASTCurveData, IASTBackupScrewProgs
    {
        #region Constructor
        protected ASTBackupScrewProgs()
            : base()
        {
        }

        public ASTBackupScrewProgs(string aURL, string aReadPostData)
            : base(aURL, aReadPostData)
        {
        }
        #endregion

        /// <summary>
        ///  Save the Screw Programs
        /// </summary>
        /// <param name="sPath">path where to save data</param>
        /// <param name="backupParts"></param>
        /// <returns></returns>
        public virtual bool Save(string sPath, Byte backupParts)
        {
            // The overload taking a backup part selector is only meant for derived types; the base
            // type supports whole backups only.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Save all Curves
        /// </summary>
        /// <param name="sPath">path where to save data</param>
        /// <returns></returns>
        public virtual bool Save(string sPath)
        {
            try
            {
                // Convert reads FilePath when the response arrives, so it must be set before the
                // request starts.
                FilePath = sPath;

                // expects result
                Result = false;

                // Check whether the Handler is busy
                CheckBusy();

                Load();

                // warten bis daten geholt
                WaitForLoaded(10000);

                // Result is true only if Convert wrote the file before the wait ended.
                return Result;
            }
            catch (Exception ex)
            {
                Norlerex.DCON.Server.Logger.LogError("ASTBackupScrewProgs.Save->" + ex.Message);
                return false;
            }
        } 
    }
}
