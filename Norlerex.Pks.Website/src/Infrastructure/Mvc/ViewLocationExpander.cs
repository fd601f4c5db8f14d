/*
 * Adds the application's own view search paths ahead of Razor's defaults. In these patterns {0} is
 * the view name, {1} the controller and {2} the area.
 */
namespace Norlerex.Pks.Website.Infrastructure.Mvc;

using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Mvc.Razor;

public sealed class ViewLocationExpander : IViewLocationExpander
{
    /// <summary>
    /// Adds no values, so the view location cache does not vary per request.
    /// </summary>
    public void PopulateValues(ViewLocationExpanderContext context)
    {
    }

    public IEnumerable<string> ExpandViewLocations(ViewLocationExpanderContext context, IEnumerable<string> viewLocations)
    {
        var defaultLocations = new[]
        {
            "/Areas/{2}/{1}/Views/{0}.cshtml",
            "/Areas/{2}/Views/{0}.cshtml",
            "/Areas/{2}/UserAdministration/{1}/Views/{0}.cshtml",
            "/Areas/{2}/Barcode/{1}/Views/{0}.cshtml",
            "/Areas/{2}/Softwarestore/Views/{0}.cshtml",
            "/Areas/{2}/InitialConfiguration/Views/{0}.cshtml",
            "/Areas/{2}/Industry40/{1}/Views/{0}.cshtml",
            "/Areas/{2}/General/Views/{0}.cshtml",
            "/Areas/{2}/General/{1}/Views/{0}.cshtml",
            "/Views/Shared/Alert/{0}.cshtml",
            "/Views/Shared/Components/CssComponents/Views/{0}.cshtml",
            "/Views/Shared/Components/JsComponents/Views/{0}.cshtml"
        };

        var customLocations = defaultLocations;
        // Union keeps the custom paths first and drops any default path that repeats one of them.
        return customLocations.Union(viewLocations);
    }
}
