/*
 * Builds a two-item select list for booleans, False first and then True, with translated texts.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using System.Collections.Generic;
using System.Globalization;

namespace Norlerex.Smart.Website.Infrastructure.Internationalisation.EnumTranslation.Providers
{
    public static class BooleanSelectListItemProvider
    {
        public static IEnumerable<SelectListItem> All()
        {
            var returnValue = new List<SelectListItem>();
            // Invariant culture keeps the values "False" and "True", which bool parsing accepts
            // regardless of the request culture.
            var falseSelectListItem = new SelectListItem(EnumTranslationProvider.Translate("BooleanFalseDisplay"), false.ToString(CultureInfo.InvariantCulture));
            returnValue.Add(falseSelectListItem);
            var trueSelectListItem = new SelectListItem(EnumTranslationProvider.Translate("BooleanTrueDisplay"), true.ToString(CultureInfo.InvariantCulture));
            returnValue.Add(trueSelectListItem);
            return returnValue;
        }
    }
}
