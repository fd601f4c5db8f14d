/*
 * Immutable values for an icon button that routes to an action: content, ButtonType, icon name,
 * action, controller and route values.
 */
using Norlerex.Mvc.Core.Extensions.HtmlHelper.Model;

namespace Norlerex.Mvc.Core.Extensions.HtmlHelper
{
    public sealed class RoutedIconButtonInfo
    {
        /// <summary>
        /// The parameter order puts routeValues before controllerName, so positional calls must
        /// follow that order.
        /// </summary>
        public RoutedIconButtonInfo(string content, ButtonType buttonType, string iconName, string actionName, object routeValues,
            string controllerName)
        {
            Content = content;
            ButtonType = buttonType;
            IconName = iconName;
            ActionName = actionName;
            RouteValues = routeValues;
            ControllerName = controllerName;
        }

        public string Content { get; }
        public ButtonType ButtonType { get; }
        public string IconName { get; }
        public string ActionName { get; }
        public object RouteValues { get; }
        public string ControllerName { get; }
    }
}
