/*
 * Page model for the buy list. It converts each module through SoftwareViewModelConverter and
 * keeps the order given.
 */
using Norlerex.Mvc.Core.Extensions.HtmlHelper;
using Norlerex.Pks.Services.Hardware.Internal.ActivatableModules.Model;
using System;
using System.Collections.Generic;
using Norlerex.Pks.Website.Areas.NorlerexStore.Infrastructure;

namespace Norlerex.Pks.Website.Areas.NorlerexStore.SoftwareBuy
{
    public sealed class SoftwareBuyViewModel
    {
        public List<SoftwareViewModel> SoftwareList { get; } = new();

        /// <summary>
        /// The detail link fixes the return route to SoftwareBuy/Index. It leaves moduleId as the
        /// literal "#=ModuleId#" text, so the actual id is substituted later per row rather than
        /// here.
        /// </summary>
        public IconLinkInfo ViewSoftwareDetail { get; } = new IconLinkInfo("eye", "SoftwareDetail", "Index", new { moduleId = "#=ModuleId#", controllerOrigin = "SoftwareBuy", controllerOriginAction = "Index" });

        public SoftwareBuyViewModel() { }

        public SoftwareBuyViewModel(List<ActivatableModule> modules)
        {
            foreach (var moduleInfo in modules)
            {
                var viewModel = SoftwareViewModelConverter.ConvertTo(moduleInfo);
                SoftwareList.Add(viewModel);
            }
        }
    }
}
