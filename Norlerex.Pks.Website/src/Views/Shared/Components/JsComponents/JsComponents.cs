/*
 * Renders the model-less view "Views/View" from this component's folder.
 */
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Pks.Website.Views.Shared.Components.JsComponents
{
	public class JsComponents : ViewComponent
	{
		public IViewComponentResult Invoke()
		{
			return View("Views/View");
		}
	}
}
