/*
 * Immutable location of a menu link. The menu helpers join ControllerBaseName and
 * ControllerExtensionName into the link's controller name, and match the base name alone against
 * the current controller.
 */
namespace Norlerex.Mvc.Core.Extensions.HtmlHelper;

public class MenuLinkLocation
{
    public MenuLinkLocation(string actionName, string area, string controllerBaseName, string controllerExtensionName)
    {
        ActionName = actionName;
        Area = area;
        ControllerBaseName = controllerBaseName;
        ControllerExtensionName = controllerExtensionName;
    }

    public string ActionName { get; }
    public string Area { get; }
    public string ControllerBaseName { get; }
    public string ControllerExtensionName { get; }
}
