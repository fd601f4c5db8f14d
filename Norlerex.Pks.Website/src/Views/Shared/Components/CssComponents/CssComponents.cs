/*
 * Renders the model-less view "Views/View", looked up under this component's own folder.
 */
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Pks.Website.Views.Shared.Components.CssComponents
{
	public class CssComponents : ViewComponent
    {
        public IViewComponentResult Invoke()
        {
            return View("Views/View");
        }
    }
}
