/*
 * Immutable carrier for the four route parts of a menu link. Values are stored as given, nulls
 * included, and copied out by MenuItem and MenuItemBuilder.
 */
namespace Norlerex.Smart.Website.Infrastructure.Menu
{
    public sealed class RoutingInfo
    {
        public RoutingInfo(string area, string controllerBaseName, string controllerExtension, string action)
        {
            Area = area;
            ControllerBaseName = controllerBaseName;
            ControllerExtension = controllerExtension;
            Action = action;
        }
        public string Area { get; }
        public string ControllerBaseName { get; }
        public string ControllerExtension { get; }
        public string Action { get; }
    }
}
