using Norlerex.ADSHttp.AST12.XP.Helper;

namespace Norlerex.ADSHttp.AST12.XP
{
    public sealed partial class Ast12ToolState
    {
        /// <summary>Takes the controller's list over REST.</summary>
        public override void Load(uint aGroup, uint aIndex) => RestHelper.LoadEntries(AllEntries, ToolStateService.LoadToolStateList, item => item.Key);
    }
}
