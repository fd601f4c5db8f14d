/*
 * Data for the update notice page, plus a sales address picked by the current culture.
 */
using System.Globalization;
using Norlerex.Core.Base.Utilitites.Extensions;

namespace Norlerex.Pks.Website.Areas.UpdateAvailable
{
    public class UpdateAvailableViewModel
    {
        public string ChangeLogUrl { get; set; }
        public string VersionNumber { get; set; }

        public string MailToLink
        {
            get
            {
                // Culture names can be full names such as "de-DE", which is a different string
                // from "de".
                if (CultureInfo.CurrentCulture.Name.IsTheSameIgnoreCase("de")) return "sales-de@vendor.example";
                return "sales@vendor.example";
            }
        }
    }
}
