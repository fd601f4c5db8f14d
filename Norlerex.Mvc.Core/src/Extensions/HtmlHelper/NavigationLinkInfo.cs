/*
 * Carries text, action, controller and area for NavLink, which compares AreaName with the current
 * route area to decide the active class; AreaName is the only settable property.
 */
namespace Norlerex.Mvc.Core.Extensions.HtmlHelper
{
    public class NavigationLinkInfo
    {
        public NavigationLinkInfo(string linkText, string actionName, string controllerName, string areaName)
        {
            LinkText = linkText;
            ActionName = actionName;
            ControllerName = controllerName;
            AreaName = areaName;
        }

        public string LinkText { get; }
        public string ActionName { get; }
        public string ControllerName { get; }
        public string AreaName { get; set; }
    }
}
