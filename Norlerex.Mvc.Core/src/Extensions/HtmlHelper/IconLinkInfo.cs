/*
 * Immutable description of an icon link: icon name, controller, action, route values and whether
 * the link opens in a new tab.
 */
namespace Norlerex.Mvc.Core.Extensions.HtmlHelper;

public sealed class IconLinkInfo
{
    /// <summary>
    /// This form fixes OpenInNewTab at false.
    /// </summary>
    public IconLinkInfo(string iconName, string controller, string actionName, object routeValues)
        : this(iconName, controller, actionName, routeValues, false)
    {
    }

    public IconLinkInfo(string iconName, string controller, string actionName, object routeValues, bool openInNewTab)
    {
        IconName = iconName;
        Controller = controller;
        ActionName = actionName;
        RouteValues = routeValues;
        OpenInNewTab = openInNewTab;
    }

    public string IconName { get; }
    public string Controller { get; }
    public string ActionName { get; }
    /// <summary>
    /// Held as object so that an anonymous object of route values can be passed.
    /// </summary>
    public object RouteValues { get; }
    public bool OpenInNewTab { get; }
}
