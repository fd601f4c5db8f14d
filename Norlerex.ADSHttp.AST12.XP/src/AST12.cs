using System;
using Norlerex.DCON.Server;

namespace Norlerex.ADSHttp.AST12.XP
{
    /// <summary>The AST12 controller: found by "AST12" in the title of its web page.</summary>
    public class AST12 : ASTCommon.XP.ASTCommon
    {
        protected AST12() : base(null)
        {
        }

        public AST12(MessageBuffer msg) : base(msg)
        {
            try
            {
                AST = new AST12Device(IP.ToString(), UserName, Password, msg.slot);
            }
            catch (Exception ex)
            {
                Logger.LogError("[AST12] " + ex.Message);
            }
        }

        public override string Name => "AST12";
    }
}
