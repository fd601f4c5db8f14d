/*
 * Wraps an AST40 controller as a device type that can be registered by name and handles read,
 * write and read-write requests. The public constructor passes the MessageBuffer to the base
 * class. It then builds an AST40Device for the inherited IP address and loads it through the
 * inherited CreateBuffer. Each of the three request overrides runs the base handling and logs any
 * exception with an AST40 prefix instead of passing it to the caller.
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
    [Guid("097FC61D-7052-4553-9CE5-D6F5795C10B4")]
    [LicenseProvider(typeof(NorlerexLProv))]

    public class AST40 : ASTCommon.XP.ASTCommon
    {
        /// <summary>
        /// PluginLoader.FindPluginType looks up exactly this non-public parameterless constructor
        /// to create a throwaway instance and read Name. Without it, the plugin is registered under
        /// its type name and a warning is logged.
        /// </summary>
        protected AST40()
            : base(null)
        {
        }
        //-------------------------------------------------------------------
        // annahme von Informationen von ADS-Server
        public AST40(MessageBuffer data)
          : base(data)
        {
            // A failure while creating or loading the device is logged and swallowed, so
            // construction still completes even if AST was not loaded.
            try
            {
                AST = new AST40Device(IP.ToString());
                AST.Load(CreateBuffer);
            }
            catch (Exception e)
            {
                Logger.LogError("[AST40] Exception:" + e.Message);
            }
        }

        #region Interface members

        //---------------------------------------------------------------------
        //access to name of target device
        public override string Name
        {
            get
            {
                // PluginLoader reads this value to name the plugin, and Program uses that name as
                // the key in LoadedPlugins.
                return "AST40";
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
                Norlerex.DCON.Server.Logger.LogError("[AST40.ThreadFuncAdsWrite] " + e.Message);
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
                Norlerex.DCON.Server.Logger.LogError("AST40ThreadFuncAdsRead->" + e.Message);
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
                Norlerex.DCON.Server.Logger.LogError("AST40.ThreadFuncAdsReadWrite->" + e.Message);
            }
        }
        #endregion
    }
}
