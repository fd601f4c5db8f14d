/*
 * Keeps the restart service handed to the AST12 restart device, a variant of the shared AST
 * restart device, in a readonly field.
 */
using Norlerex.Ablaufsteuerung.Services.Hardware.Internal.Restart;

namespace Norlerex.ADSHttp.AST12.XP
{
    internal partial class Ast12RestartDevice : Norlerex.ADSHttp.ASTCommon.XP.ASTRestartDevice
    {
        private readonly RestartService RestartService;
        public Ast12RestartDevice(RestartService restartService)
        {
            RestartService = restartService;
        }
    }
}
