/*
 * Model for a store category listing. The constructor converts each module into a
 * SoftwareViewModel, and the caller fills in the title key, origin controller and category
 * afterwards. ViewSoftwareDetail builds its detail link on every read, so the link carries
 * whatever ControllerOrigin holds at that moment.
 */
using System.Collections.Generic;
using Norlerex.Mvc.Core.Extensions.HtmlHelper;
using Norlerex.Smart.Services.Hardware.Internal.ActivatableModules.Model;
using Norlerex.Smart.Website.Areas.NorlerexStore.Infrastructure;

namespace Norlerex.Smart.Website.Areas.NorlerexStore.SoftwareStore
{
    public sealed class SoftwareUpdateViewModel
    {
        #region Constructors

        /// <summary>
        /// Used on the failure path: SoftwareList is empty and the other properties keep their
        /// defaults.
        /// </summary>
        public SoftwareUpdateViewModel() { }

        public SoftwareUpdateViewModel(List<ActivatableModule> modules)
        {
            foreach (ActivatableModule module in modules)
            {
                SoftwareViewModel viewModel = SoftwareViewModelConverter.ConvertTo(module);
                this.SoftwareList.Add(viewModel);
            }
        }

        #endregion

        #region Properties

        public List<SoftwareViewModel> SoftwareList { get; } = new List<SoftwareViewModel>();

        public string PageTitleLanguageIdentifier { get; set; }

        public string ControllerOrigin { get; set; }

        public IconLinkInfo ViewSoftwareDetail
        {
            // A new IconLinkInfo is created on each access. If ControllerOrigin was never set, the
            // controllerOrigin route value is null.
            get { return new IconLinkInfo("eye", "SoftwareDetail", "Index", new { ModuleId = "#=ModuleId#", controllerOrigin = this.ControllerOrigin, controllerOriginAction = "Index"}); }
        }

        public ActivatableModuleCategory Category { get; set; }
        #endregion
    }
}
