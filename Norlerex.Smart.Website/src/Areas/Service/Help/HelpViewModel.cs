/*
 * Already-translated help text, with HTML breaks, and breadcrumb for the help view.
 */
namespace Norlerex.Smart.Website.Areas.Service.Help
{
    public sealed class HelpViewModel
    {
        public string TranslatedHelpText { get; set; }
        public string TranslatedBreadCrumb { get; set; }
    }
}
