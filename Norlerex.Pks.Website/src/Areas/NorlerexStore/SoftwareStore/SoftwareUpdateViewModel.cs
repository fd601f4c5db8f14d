/*
 * Page model for a category list of modules. It converts each module through
 * SoftwareViewModelConverter and keeps the title identifier, origin controller and category
 * supplied by the controller.
 */
using System.Collections.Generic;
using Norlerex.Mvc.Core.Extensions.HtmlHelper;
using Norlerex.Pks.Services.Hardware.Internal.ActivatableModules.Model;
using Norlerex.Pks.Website.Areas.NorlerexStore.Infrastructure;

namespace Norlerex.Pks.Website.Areas.NorlerexStore.SoftwareStore
{
    public sealed class SoftwareUpdateViewModel
    {
        public List<SoftwareViewModel> SoftwareList { get; } = new();

        public SoftwareUpdateViewModel()
        {

        }
        public SoftwareUpdateViewModel(List<ActivatableModule> modules)
        {
            foreach (var moduleInfo in modules)
            {
                var viewModel = SoftwareViewModelConverter.ConvertTo(moduleInfo);
                SoftwareList.Add(viewModel);
            }
        }

        public string PageTitleLanguageIdentifier { get; set; }
        public string ControllerOrigin { get; set; }

        /// <summary>
        /// Built anew on every read, so it uses ControllerOrigin as set at that moment. moduleId
        /// stays the literal "#=ModuleId#" text to be substituted per row.
        /// </summary>
        public IconLinkInfo ViewSoftwareDetail => new IconLinkInfo("eye", "SoftwareDetail", "Index", new { moduleId = "#=ModuleId#", controllerOrigin = ControllerOrigin, controllerOriginAction = "Index" });
        public ActivatableModuleCategory Category { get; set; }
    }
}
