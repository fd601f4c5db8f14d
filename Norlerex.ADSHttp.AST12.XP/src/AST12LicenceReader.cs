/*
 * Registers a licence reader for MEF. Its importing constructor receives the general settings
 * service and stores it in a read-only field.
 */
using System.ComponentModel.Composition;
using Norlerex.Ablaufsteuerung.Services.Hardware.Settings.GeneralSettings;
using Norlerex.ADSHttp.ASTCommon.XP;

namespace Norlerex.ADSHttp.AST12.XP
{
    [Export(typeof(IASTLicenceReader))]
    public class AST12LicenceReader : ASTLicenceReader
    {
        private readonly IGeneralSettingsService GeneralSettingsService;

        [ImportingConstructor]
        public AST12LicenceReader(IGeneralSettingsService generalSettingsService)
        {
            GeneralSettingsService = generalSettingsService;
        }
    }
}
