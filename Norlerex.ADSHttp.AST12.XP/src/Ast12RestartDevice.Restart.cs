using System;
using Norlerex.DCON.Server;

namespace Norlerex.ADSHttp.AST12.XP
{
    internal partial class Ast12RestartDevice
    {
        public override bool RestartNow()
        {
            try
            {
                RestartService.RestartAst().GetAwaiter().GetResult();
                return true;
            }
            catch (Exception ex)
            {
                Logger.LogError("[Ast12RestartDevice] " + ex.Message);
                return false;
            }
        }
    }
}
