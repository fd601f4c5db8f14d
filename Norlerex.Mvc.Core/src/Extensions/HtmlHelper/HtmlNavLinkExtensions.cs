/*
 * Renders a navigation link marked "nav-link active" when its area equals the current route area,
 * ignoring controller and action. Extra class names are appended, and an empty hidden input
 * follows the link.
 */
using Norlerex.Mvc.Core.Extensions.Filters;

using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;

using Norlerex.Core.Base.Utilitites.Extensions;

namespace Norlerex.Mvc.Core.Extensions.HtmlHelper
{
    public static class HtmlNavLinkExtensions
    {
        public static IHtmlContent NavLink(this IHtmlHelper htmlHelper, NavigationLinkInfo navigationLinkInfo, params string[] classNames)
        {
            // Throws when the request has no area route value, because GetValueFromRouteData calls
            // ToString on the value.
            string areaName = htmlHelper.GetAreaFromRouteData();
            string cssClasses = navigationLinkInfo.AreaName.IsTheSameIgnoreCase(areaName) ? "nav-link active" : "nav-link";

            // Without extra classes the params array is empty, which only adds a trailing space.
            if (classNames != null)
            {
                cssClasses = cssClasses + " " + string.Join(" ", classNames);
            }

            IHtmlContent link = htmlHelper.ActionLink(navigationLinkInfo.LinkText, navigationLinkInfo.ActionName,
                    navigationLinkInfo.ControllerName, new { area = navigationLinkInfo.AreaName },
                    new { @class = cssClasses });

            return new HtmlContentBuilder().AppendHtml(link)
                    .AppendHtml("<input type='hidden'>")
                    .AppendHtml("</input>");
        }
    }
}
