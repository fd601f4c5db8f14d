/*
 * Acts as the AST11 node, following the same flow as AST10 except that its constructor builds an
 * AST11Device, which inherits all of AST10Device's request helpers and only swaps in longer tool
 * and system parameter lists. The constructor and each ADS thread function catch every exception
 * and log it instead of passing it on.
 */
using System;
using System.ComponentModel;
using System.Threading;
using Norlerex.ADSHttp;
using Norlerex.ADSHttp.ASTCommon.XP;
using Norlerex.DCON.Server;
using Norlerex.Common;
using System.Runtime.InteropServices;
using System.Reflection;

namespace Norlerex.ADSHttp.AST
{
    [  Guid("0960319E-A0C8-4052-9B75-C19012648A35"),
    LicenseProvider(typeof(NorlerexLProv)),
    Obfuscation(
        Exclude = true,
        ApplyToMembers = true,
        Feature = "renaming"),]
    public class AST11 : ASTCommon.XP.ASTCommon
    {
        protected AST11() : base(null) // for COM
        {
        }

        public AST11(MessageBuffer data) : base(data)
        {
            try
            {
                // If creating the device throws, Load is skipped and AST keeps its previous value;
                // the error is logged below.
                AST = new AST11Device(IP.ToString());
                AST.Load(CreateBuffer);
            }
            catch (Exception ex)
            {
                Logger.LogError("[AST11] " + ex.Message);
            }
        }

        public override String Name
        {
            get
            {
                return "AST11";
            }
        }

        #region Thread-functions

        /// <summary>
        /// Each thread function only wraps the base handler, so exceptions are logged here rather
        /// than rethrown to the calling thread.
        /// </summary>
        public override void ThreadFuncAdsWrite(MessageBuffer msg)
        {
            try
            {
                base.ThreadFuncAdsWrite(msg);
            }
            catch (Exception ex)
            {
                Logger.LogError("[AST10.ThreadFuncAdsWrite] " + ex.Message);
            }
        }

        public override void ThreadFuncAdsRead(MessageBuffer msg)
        {
            try
            {
                base.ThreadFuncAdsRead(msg);
            }
            catch (Exception ex)
            {
                Logger.LogError("[AST10.ThreadFuncAdsRead] " + ex.Message);
            }
        }

        public override void ThreadFuncAdsReadWrite(MessageBuffer msg)
        {
            try
            {
                base.ThreadFuncAdsReadWrite(msg);
            }
            catch (Exception ex)
            {
                Logger.LogError("[AST10.ThreadFuncAdsReadWrite] " + ex.Message);
            }
        }
        #endregion
    }

}
