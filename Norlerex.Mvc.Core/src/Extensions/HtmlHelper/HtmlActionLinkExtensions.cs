using System.Globalization;
using System.Text.Encodings.Web;

using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace Norlerex.Mvc.Core.Extensions.HtmlHelper
{
    public static class HtmlActionLinkExtensions
    {
        /// <param name="html">The <see cref="IHtmlHelper" />.</param>
        /// <param name="okDialogButtonInfo">The OkDialogButtonInfo object containing button content and icon information.</param>
        /// <param name="routeValues">An object that contains route values.</param>
        /// <returns>An anchor element ( <c>a</c> element) that is generated from the given parameters.</returns>
        public static IHtmlContentBuilder ActionLinkWithAdditionalIcon(
            this IHtmlHelper html,
            OkDialogButtonInfo okDialogButtonInfo,
            object routeValues)
        {
            IHtmlContentBuilder builder = new HtmlContentBuilder();
            // The button type becomes a lower-case outline style, for example "btn
            // btn-outline-primary icon-save".
            string className = string.Format(CultureInfo.InvariantCulture, "btn btn-outline-{0} icon-{1}", okDialogButtonInfo.ButtonType.ToString().ToLowerInvariant(), okDialogButtonInfo.IconName);

            // The leading spaces separate the text from the icon drawn by the class.
            builder = builder.AppendHtml(html.ActionLink("   " + okDialogButtonInfo.Content, okDialogButtonInfo.ActionName, routeValues, new { @class = className }))
                .AppendHtml("<input type=hidden " + className + "'>")
                .AppendHtml("</input>");

            return builder;
        }

        /// <param name="html">The <see cref="IHtmlHelper" />.</param>
        /// <param name="routedIconButtonInfo"><see cref="RoutedIconButtonInfo" /> containing information for the additional icon's ActionLink.</param>
        /// <returns>An anchor element ( <c>a</c> element) that is generated from the given parameters.</returns>
        public static IHtmlContentBuilder ActionLinkWithAdditionalIcon(
            this IHtmlHelper html,
            RoutedIconButtonInfo routedIconButtonInfo)
        {
            IHtmlContentBuilder builder = new HtmlContentBuilder();
            string className = string.Format(CultureInfo.InvariantCulture, "btn btn-outline-{0} icon-{1}", routedIconButtonInfo.ButtonType.ToString().ToLowerInvariant(), routedIconButtonInfo.IconName);

            // The no-wrap override lets long button text wrap.
            builder = builder.AppendHtml(html.ActionLink("   " + routedIconButtonInfo.Content, routedIconButtonInfo.ActionName, routedIconButtonInfo.ControllerName, routedIconButtonInfo.RouteValues, new { @class = className, style = "white-space: normal" }))
                .AppendHtml("<input type=hidden " + className + "'>")
                .AppendHtml("</input>");

            return builder;
        }

        /// <typeparam name="TModel">The type of the model.</typeparam>
        /// <param name="html">The HTML helper.</param>
        /// <param name="iconLinkInfo"><see cref="IconLinkInfo" /> containing information for the ActionLink.</param>
        /// <returns>
        /// An anchor element ( <c>a</c> element) that is generated from the given parameters, using
        /// the specified expression and then adds Icon Information to that
        /// anchor tag.
        /// </returns>
        public static IHtmlContentBuilder IconLinkFor<TModel>(
            this IHtmlHelper<TModel> html,
            IconLinkInfo iconLinkInfo)
        {
            IHtmlContentBuilder builder = new HtmlContentBuilder();
            // The leading space is kept in the class text.
            string className = string.Format(CultureInfo.InvariantCulture, " icon-{0}", iconLinkInfo.IconName);

            // The link text is empty, so the icon class is the only visible content.
            builder
                .AppendHtml(html.ActionLink("", iconLinkInfo.ActionName, iconLinkInfo.Controller, iconLinkInfo.RouteValues, new { @class = className, target = iconLinkInfo.OpenInNewTab ? "_blank" : string.Empty }))
                .AppendHtml("<input type=hidden " + className + "'></input>");

            return builder;
        }

        /// <typeparam name="TModel">The type of the model.</typeparam>
        /// <param name="html">The HTML helper.</param>
        /// <param name="iconLinkInfo"><see cref="IconLinkInfo" /> containing information for the ActionLink.</param>
        /// <param name="htmlId">The html id.</param>
        /// <returns>
        /// An anchor element ( <c>a</c> element) that is generated from the given parameters, using
        /// the specified expression and then adds Icon Information to that
        /// anchor tag.
        /// </returns>
        public static IHtmlContentBuilder IconLinkFor<TModel>(
            this IHtmlHelper<TModel> html,
            IconLinkInfo iconLinkInfo,
            string htmlId)
        {
            IHtmlContentBuilder builder = new HtmlContentBuilder();
            string className = string.Format(CultureInfo.InvariantCulture, " icon-{0}", iconLinkInfo.IconName);

            // Same as the overload above, with the given id on the anchor.
            builder
                .AppendHtml(html.ActionLink("", iconLinkInfo.ActionName, iconLinkInfo.Controller, iconLinkInfo.RouteValues, new { @class = className, id = htmlId, target = iconLinkInfo.OpenInNewTab ? "_blank" : string.Empty }))
                .AppendHtml("<input type=hidden " + className + "'></input>");

            return builder;
        }
    }
}
