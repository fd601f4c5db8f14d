/*
 * Works like AST40 but for the AST10 controller. Construction hands the MessageBuffer to the base
 * class, then builds an AST10Device for the inherited IP address and loads it through
 * CreateBuffer. Name returns "AST10", the value PluginLoader reads from a throwaway instance. Each
 * of the three request overrides logs exceptions from the base handling with an AST10 prefix
 * instead of rethrowing them.
 */
using System;
using Norlerex.DCON.Server;
using Norlerex.ADSHttp.ASTCommon.XP;

using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;
using Norlerex.UI.Language;
using Norlerex.Common;

namespace Norlerex.ADSHttp.AST
{
    [ObfuscationAttribute(Exclude = true, ApplyToMembers = true, Feature = "renaming")]
    [Guid("0F41B20D-E067-4D56-8A35-022C8E3207FD")]
    [LicenseProvider(typeof(NorlerexLProv))]

    public class AST10 : ASTCommon
    {
        /// <summary>
        /// PluginLoader invokes this non-public parameterless constructor through reflection.
        /// Passing null to the base is enough there, because only Name is read from that instance.
        /// </summary>
        protected AST10()
            : base(null)
        {
        }
        //-------------------------------------------------------------------
        // annahme von Informationen von ADS-Server
        public AST10(MessageBuffer data)
          : base(data)
        {
            // A failure in creating or loading the device is logged and swallowed, so the object
            // is still constructed.
            try
            {
                AST = new AST10Device(IP.ToString());
                AST.Load(CreateBuffer);
            }
            catch (Exception e)
            {
                Logger.LogError("[AST10] " + e.Message);
            }
        }
        #region Interface members

        //---------------------------------------------------------------------
        //access to name of target device
        public override string Name
        {
            get
            {
                return "AST10";
            }
        }
        //---------------------------------------------------------------------
        public override void ThreadFuncAdsWrite(MessageBuffer msg)
        {
            try
            {
                base.ThreadFuncAdsWrite(msg);
            }
            catch (Exception e)
            {
                Norlerex.DCON.Server.Logger.LogError("[AST10.ThreadFuncAdsWrite] " + e.Message);
            }
        }

        public override void ThreadFuncAdsRead(MessageBuffer msg)
        {
            try
            {
                base.ThreadFuncAdsRead(msg);
            }
            catch (Exception e)
            {
                Norlerex.DCON.Server.Logger.LogError("[AST10.ThreadFuncAdsRead] " + e.Message);
            }
        }

        public override void ThreadFuncAdsReadWrite(MessageBuffer msg)
        {
            try
            {
                base.ThreadFuncAdsReadWrite(msg);
            }
            catch (Exception e)
            {
                Norlerex.DCON.Server.Logger.LogError("[AST10.ThreadFuncAdsReadWrite] " + e.Message);
            }
        }
        #endregion
    }
}
