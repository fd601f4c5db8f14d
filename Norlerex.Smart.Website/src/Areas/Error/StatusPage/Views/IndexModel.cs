/*
 * Razor page model whose GET handler does nothing, so the page renders without loading any data.
 */
using Microsoft.AspNetCore.Mvc.RazorPages;

namespace Norlerex.Smart.Website.Areas.Error.StatusPage.Views
{
    public class IndexModel : PageModel
    {
        #region Methods

        public void OnGet()
        {
        }

        #endregion
    }
}
