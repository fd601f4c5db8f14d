/*
 * Builds the two-item select list for a yes/no choice with translated labels, false first, then
 * true.
 */
namespace Norlerex.Pks.Website.Infrastructure.Internationalisation.EnumTranslation.Providers;

using System.Collections.Generic;
using System.Globalization;
using Microsoft.AspNetCore.Mvc.Rendering;

public static class BooleanSelectListItemProvider
{
    public static IEnumerable<SelectListItem> All()
    {
        var items = new List<SelectListItem>();

        // bool.ToString yields "False" and "True", so the posted value does not depend on the
        // current culture.
        var selectListItemFalse = new SelectListItem(EnumTranslationProvider.Translate("BooleanFalseDisplay"), false.ToString(CultureInfo.InvariantCulture));
        items.Add(selectListItemFalse);

        var selectListItemTrue = new SelectListItem(EnumTranslationProvider.Translate("BooleanTrueDisplay"), true.ToString(CultureInfo.InvariantCulture));
        items.Add(selectListItemTrue);

        return items;
    }
}
