using Norlerex.DCON.Common.Infrastructure;

namespace Norlerex.ADSHttp.AST12.XP
{
    public sealed partial class Ast12GeneralSettings
    {
        /// <summary>Takes the controller's general settings over REST.</summary>
        public override void Load() => GeneralSettings = AsyncHelper.RunSync(GeneralSettingsService.GetGeneralSetting);
    }
}
