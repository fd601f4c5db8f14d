/*
 * Holds the already translated help text and breadcrumb for the view.
 */
namespace Norlerex.Pks.Website.Areas.Service.Help 
{
    public sealed class HelpViewModel
    {
        public string TranslatedHelpText { get; set; }
        public string TranslatedBreadCrumb { get; set; }
    }
}
