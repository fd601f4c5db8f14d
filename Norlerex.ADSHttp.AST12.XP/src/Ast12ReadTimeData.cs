/*
 * Registers a time-data reader for MEF. Its importing constructor takes the date/time settings
 * service, which is kept in a read-only field for the class to use.
 */
using System.ComponentModel.Composition;
using Norlerex.Ablaufsteuerung.Services.Hardware.Settings.DateTimeSettings;
using Norlerex.ADSHttp.ASTCommon.XP;
using Norlerex.ADSHttp.ASTCommon.XP.Structs;
using Norlerex.DCON.Common.Infrastructure;

namespace Norlerex.ADSHttp.AST12.XP
{
    [Export(typeof(IASTReadTimeData))]
    public partial class Ast12ReadTimeData : ASTReadTimeData
    {
        private readonly IDateTimeSettingsService DateTimeSettingsService;

        [ImportingConstructor]
        public Ast12ReadTimeData(IDateTimeSettingsService dateTimeSettingsService)
        {
            DateTimeSettingsService = dateTimeSettingsService;
        }
    }
}
