/*
 * Immutable carrier for the area, controller base name, controller extension and action that
 * identify a route; menu items and their builder take it as input.
 */
namespace Norlerex.Pks.Website.Infrastructure.Menu;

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
