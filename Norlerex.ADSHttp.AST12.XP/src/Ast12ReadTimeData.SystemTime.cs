using System;
using Norlerex.DCON.Server;

namespace Norlerex.ADSHttp.AST12.XP
{
    public partial class Ast12ReadTimeData
    {
        /// <summary>The controller's clock as "dd.MM.yyyy HH:mm:ss", or empty when it cannot be read.</summary>
        public override string ReadSystemTime()
        {
            try
            {
                return DateTimeSettingsService.GetDateTimeSetting().GetAwaiter().GetResult().CurrentDateTime.ToString("dd.MM.yyyy HH:mm:ss");
            }
            catch (Exception ex)
            {
                Logger.LogError("[Ast12ReadTimeData.ReadSystemTime] " + ex.Message);
                return string.Empty;
            }
        }
    }
}
