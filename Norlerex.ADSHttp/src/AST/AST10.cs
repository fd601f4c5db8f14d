/*
 * Acts as the AST10 node of the server: its public constructor creates an AST10Device for the
 * node's IP address and loads it through CreateBuffer, and its three ADS thread functions hand
 * each request to the base class. Every exception raised while building the device or handling a
 * request is written to the log and not rethrown, so a failed setup leaves AST holding whatever it
 * held before the failing step.
 */
using System;
using System.ComponentModel;
using Norlerex.ADSHttp.ASTCommon.XP;
using Norlerex.DCON.Server;
using Norlerex.Common;
using System.Runtime.InteropServices;
using System.Reflection;



namespace Norlerex.ADSHttp.AST
{
    [  Guid("0F41B20D-E067-4D56-8A35-022C8E3207FD"),
    LicenseProvider(typeof(NorlerexLProv)),
    Obfuscation(
        Exclude = true,
        ApplyToMembers = true,
        Feature = "renaming"),]
    public class AST10: ASTCommon.XP.ASTCommon
    {
        protected AST10() : base(null) // for COM
        {
        }

        public AST10(MessageBuffer data) : base(data)
        {
            try
            {
                // IP is read only after base(data) has run, and its string form must be a plain
                // address, since AST10Device parses it with IPAddress.Parse.
                AST = new ADSHttp.AST10Device(IP.ToString());
                AST.Load(CreateBuffer);
            }
            catch (Exception ex)
            {
                Logger.LogError("[AST10] " + ex.Message);
            }
        }

        public override String Name
        {
            get
            {
                return "AST10";
            }
        }

        #region Thread-functions

        /// <summary>
        /// Each thread function only wraps the base handler, so any exception from it is logged
        /// here instead of leaving the thread function.
        /// </summary>
        public override void ThreadFuncAdsWrite(MessageBuffer msg)
        {
            try
            {
                base.ThreadFuncAdsWrite(msg);
            }
            catch(Exception ex)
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
