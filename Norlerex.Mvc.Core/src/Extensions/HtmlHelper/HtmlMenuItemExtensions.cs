/*
 * Builds sidebar menu links whose "active" styling comes from the current request. MenuLink and
 * MenuLinkListElement share one rule. When the query string carries both controllerOrigin and
 * controllerOriginAction, a link is active only if its area matches the route area and its full
 * controller name and action match those values. Otherwise it is active when the area matches and
 * the current controller name contains the link's base name. MenuLink emits a list-group anchor
 * with an icon class. MenuLinkListElement wraps the anchor in an li, optionally with a badge. If
 * drops content when its condition is false.
 */
using Norlerex.Mvc.Core.Extensions.Filters;

using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;

using System.Globalization;

using Norlerex.Core.Base.Utilitites.Extensions;

namespace Norlerex.Mvc.Core.Extensions.HtmlHelper
{
    /// <summary>
    ///     Provides the ability to generate html-specific controls, such as Html.MenuItem(...)
    /// </summary>
    public static class HtmlMenuItemExtensions
    {
        /// <summary>
        /// The final class attribute holds the list-group classes, an optional "active", the icon
        /// class and then any classNames.
        /// </summary>
        public static IHtmlContent MenuLink(this IHtmlHelper htmlHelper, string linkText, MenuLinkLocation menuLinkLocation,
            string iconName, params string[] classNames)
        {
            // Both lookups go through GetValueFromRouteData, so a request without an area or
            // controller route value throws here.
            string areaName = htmlHelper.GetAreaFromRouteData();
            string controllerName = htmlHelper.GetControllerFromRouteData();
            string cssClasses;

            // A missing query key gives an empty string, which sends the code to the route-data
            // fallback below.
            var controllerOrigin = htmlHelper.ViewContext.HttpContext.Request.Query["controllerOrigin"].ToString();
            var controllerOriginAction = htmlHelper.ViewContext.HttpContext.Request.Query["controllerOriginAction"].ToString();
            // The origin must not be blank, while the origin action is only checked for null or
            // empty.
            if (string.IsNullOrWhiteSpace(controllerOrigin) == false &&
                string.IsNullOrEmpty(controllerOriginAction) == false)
            {
                // For example, a location ("Index", "Admin", "User", "Controller") with
                // controllerOrigin=UserController and controllerOriginAction=Index under the Admin
                // area is active. The controller comparison ignores case.
                if (menuLinkLocation.Area.IsTheSameIgnoreCase(areaName) &&
                    controllerOrigin.Equals(
                        menuLinkLocation.ControllerBaseName + menuLinkLocation.ControllerExtensionName,
                        StringComparison.OrdinalIgnoreCase) &&
                    controllerOriginAction.IsTheSameIgnoreCase(menuLinkLocation.ActionName))
                {
                    cssClasses = "list-group-item sidenavigaton list-group-item-action active";
                }
                else
                {
                    cssClasses = "list-group-item sidenavigaton list-group-item-action";
                }
            }
            else if (menuLinkLocation.Area.IsTheSameIgnoreCase(areaName) &&
                     controllerName.Contains(menuLinkLocation.ControllerBaseName))
            {
                cssClasses = "list-group-item sidenavigaton list-group-item-action active";
            }
            else
            {
                cssClasses = "list-group-item sidenavigaton list-group-item-action";
            }

            // Names starting with "fa" get " fa ", so "fa-home" becomes " fa fa-home"; other names
            // get " icon-", so "home" becomes " icon-home". A null or blank name leaves a bare "
            // icon-".
            var cssPrefix = " icon-";
            if (string.IsNullOrWhiteSpace(iconName) == false && iconName.StartsWith("fa"))
            {
                cssPrefix = " fa ";
            }

            cssClasses += string.Format(CultureInfo.InvariantCulture, cssPrefix + "{0}", iconName);

            // When called without extra classes, the params array is empty rather than null, so
            // only a trailing space is added.
            if (classNames != null)
            {
                cssClasses = cssClasses + " " + string.Join(" ", classNames);
            }

            var paddedLinkText = "    " + linkText;
            // The controller route name is the base name joined with the extension, and the area
            // is passed as a route value.
            return new HtmlContentBuilder().AppendHtml(htmlHelper.ActionLink(paddedLinkText, menuLinkLocation.ActionName,
                        menuLinkLocation.ControllerBaseName + menuLinkLocation.ControllerExtensionName, new {area = menuLinkLocation.Area},
                        new { @class = cssClasses }))
                    .AppendHtml("<input type=hidden " + cssClasses + "'>")
                    .AppendHtml("</input>");
        }

        /// <summary>
        /// Leaving badgeText at its empty default produces the plain ActionLink; any other text
        /// switches to the hand-built anchor with a badge.
        /// </summary>
        public static IHtmlContent MenuLinkListElement(this IHtmlHelper htmlHelper, IUrlHelper urlHelper, string linkText,
            MenuLinkLocation menuLinkLocation,
            string iconName, string badgeText = "")
        {
            string areaName = htmlHelper.GetAreaFromRouteData();
            string controllerOrigin = htmlHelper.ViewContext.HttpContext.Request.Query["controllerOrigin"].ToString();
            string controllerName = htmlHelper.GetControllerFromRouteData();
            // Starts empty, so inactive links render class="" on both the li and the anchor.
            string cssClasses = "";

            string controllerOriginAction = htmlHelper.ViewContext.HttpContext.Request.Query["controllerOriginAction"].ToString();
            // Same activity rule as MenuLink, but only "active" is written; no else branch is
            // needed because the empty default already means inactive.
            if (string.IsNullOrWhiteSpace(controllerOrigin) == false &&
                string.IsNullOrEmpty(controllerOriginAction) == false)
            {
                if (menuLinkLocation.Area.IsTheSameIgnoreCase(areaName) &&
                    controllerOrigin.Equals(
                        menuLinkLocation.ControllerBaseName + menuLinkLocation.ControllerExtensionName,
                        StringComparison.OrdinalIgnoreCase) &&
                    controllerOriginAction.IsTheSameIgnoreCase(menuLinkLocation.ActionName))
                {
                    cssClasses = "active";
                }
            }
            else if (menuLinkLocation.Area.IsTheSameIgnoreCase(areaName) &&
                     controllerName.Contains(menuLinkLocation.ControllerBaseName))
            {
                cssClasses = "active";
            }

            IHtmlContentBuilder htmlLink =
                new HtmlContentBuilder().AppendHtml("<li class=\"" + cssClasses + "\">").AppendHtml(htmlHelper.ActionLink(linkText,
                                                                                                        menuLinkLocation
                                                                                                            .ActionName,
                                                                                                        menuLinkLocation
                                                                                                            .ControllerBaseName +
                                                                                                        menuLinkLocation
                                                                                                            .ControllerExtensionName,
                                                                                                        new { area = menuLinkLocation.Area },
                                                                                                        new { @class = cssClasses }))
                    .AppendHtml("</li>");

            // With a badge, the anchor is built by hand from urlHelper.Action so the span can sit
            // inside it. linkText and badgeText are appended as HTML without encoding, so any
            // markup in them is rendered.
            if (!string.IsNullOrEmpty(badgeText))
            {
                htmlLink =
                    new HtmlContentBuilder().AppendHtml("<li class=\"" + cssClasses + "\">")
                        .AppendHtml($"<a class=\"{cssClasses}\" href=\"{urlHelper.Action(menuLinkLocation.ActionName, menuLinkLocation.ControllerBaseName + menuLinkLocation.ControllerExtensionName, new {area = menuLinkLocation.Area})}\">")
                        .AppendHtml(linkText + " <span class=\"badge badge-pill gradient-3 badge-primary\" style=\"top: -1px; position: relative\">" + badgeText + "</span>")
                        .AppendHtml("</a>")
                        .AppendHtml("</li>");
            }

            return htmlLink;
        }

        /// <summary>
        ///     Decides if a value should be rendered or not based on a provided evaluation.
        /// </summary>
        /// <param name="value">The value or HtmlString to be rendered.</param>
        /// <param name="evaluation">The value to be evaluated.</param>
        /// <returns>
        ///     Either the original value or HtmlString other wise a new HtmlString with String.Empty
        /// </returns>
        public static IHtmlContent If(this IHtmlContent value, bool evaluation)
        {
            // False yields a new empty builder; true returns the same instance that was passed in.
            if (!evaluation)
            {
                return new HtmlContentBuilder().Append(string.Empty);
            }

            return value;
        }
    }
}
