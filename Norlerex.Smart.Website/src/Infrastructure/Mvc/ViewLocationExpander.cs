/*
 * Adds project-specific search paths for Razor views, where {0} is the view name, {1} the
 * controller and {2} the area. The custom paths are tried before the framework's defaults.
 */
using Microsoft.AspNetCore.Mvc.Razor;
using System.Collections.Generic;
using System.Linq;

namespace Norlerex.Smart.Website.Infrastructure.Mvc;

public sealed class ViewLocationExpander : IViewLocationExpander
{
    /// <summary>
    /// No values are added, so the expanded locations depend only on view, controller and area.
    /// </summary>
    public void PopulateValues(ViewLocationExpanderContext context)
    {
    }

    public IEnumerable<string> ExpandViewLocations(ViewLocationExpanderContext context,
        IEnumerable<string> viewLocations)
    {
        IEnumerable<string> additionalViewLocationScheme = new[]
        {
            // Default Views
            "/Areas/{2}/{1}/Views/{0}.cshtml",
            // Views without controller
            "/Areas/{2}/Views/{0}.cshtml",
            //Fallback
            "/Areas/{2}/UserAdministration/{1}/Views/{0}.cshtml",
            //Fallback
            "/Areas/{2}/Device/{1}/Views/{0}.cshtml",
            //Fallback
            "/Areas/{2}/Barcode/{1}/Views/{0}.cshtml",
            //Fallback
            "/Areas/{2}/Softwarestore/Views/{0}.cshtml",
            //Fallback
            "/Areas/{2}/InitialConfiguration/Views/{0}.cshtml",
            //Fallback
            "/Areas/{2}/Industry40/{1}/Views/{0}.cshtml",
            //Fallback
            "/Areas/{2}/General/Views/{0}.cshtml",
            //Fallback
            "/Areas/{2}/General/{1}/Views/{0}.cshtml",
            // Shared
            "/Views/Shared/Alert/{0}.cshtml",
            // Shared / Components
            "/Views/Shared/Components/CssComponents/Views/{0}.cshtml",
            // Shared / Components
            "/Views/Shared/Components/JsComponents/Views/{0}.cshtml",
        };
        // Union keeps order and drops duplicates. For area Settings, controller Licence and view
        // Index, the first path tried is /Areas/Settings/Licence/Views/Index.cshtml.
        return additionalViewLocationScheme.Union(viewLocations);
    }
}
