/*
 * Form model for the AST settings. It carries the four stored values (enabled flag, remote
 * address, failure strategy and device type) and converts them back with ToAstSetting. The
 * dropdown lists, the audit modal button description and the module activation flag serve only the
 * view and are never copied into the service model.
 */
using Norlerex.Mvc.Core.Extensions.HtmlHelper;
using Norlerex.Mvc.Core.Extensions.HtmlHelper.Model;
using Norlerex.Pks.Services.Hardware.Settings.AstSettings.Model;
using Norlerex.Pks.Website.Infrastructure.Internationalisation;
using Microsoft.AspNetCore.Mvc.Rendering;
using System.Collections.Generic;

namespace Norlerex.Pks.Website.Areas.Settings.AstSetting
{
    public class AstSettingViewModel
    {
        public AstSettingViewModel()
        {
            // Every instance gets the audit button and an empty strategy list, including one
            // created by model binding. DeviceTypeTypes stays null until the controller fills it.
            ShowAuditButtonInfo = new ModalIconButtonInfo("AuditModalButtonLabel", ButtonType.Info, "", "AuditModal");
            StrategyOnConnectionFailureTypes = new List<SelectListItem>();
        }

        /// <summary>
        /// Chains to the parameterless constructor so the display defaults exist before the stored
        /// values are copied. It reads the setting directly, so a null setting throws.
        /// </summary>
        public AstSettingViewModel(Norlerex.Pks.Services.Hardware.Settings.AstSettings.Model.AstSetting setting) : this()
        {
            IsEnabled = setting.IsEnabled;
            RemoteAddress = setting.RemoteAddress;
            StrategyOnConnectionFailure = setting.StrategyOnConnectionFailure;
            DeviceType = setting.DeviceType;
        }

        [LocalizedDisplayName("AuditModalButtonLabel")]
        public ModalIconButtonInfo ShowAuditButtonInfo { get; set; }

        [LocalizedDisplayName("IsEnabled")]
        public bool IsEnabled { get; set; }

        [LocalizedDisplayName("AstRemoteAddress")]
        public string RemoteAddress { get; set; }

        [LocalizedDisplayName("StrategyOnConnectionFailure")]
        public StrategyOnConnectionFailure StrategyOnConnectionFailure { get; set; }

        [LocalizedDisplayName("DeviceType")]
        public DeviceType DeviceType { get; set; }

        public IEnumerable<SelectListItem> DeviceTypeTypes { get; set; }

        public IEnumerable<SelectListItem> StrategyOnConnectionFailureTypes { get; set; }

        public bool IsExtendedProcessControlActivated { get; set; }
        
        public Norlerex.Pks.Services.Hardware.Settings.AstSettings.Model.AstSetting ToAstSetting() => new Norlerex.Pks.Services.Hardware.Settings.AstSettings.Model.AstSetting
        {
            DeviceType = DeviceType,
            StrategyOnConnectionFailure = StrategyOnConnectionFailure,
            RemoteAddress = RemoteAddress,
            IsEnabled = IsEnabled,
        };
    }
}
