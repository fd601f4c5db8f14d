/*
 * Builds the navigation menu once from the permission list: main-menu entries go into one list,
 * and sub-menu entries are grouped by area. Both are later served by lookups. Each permission
 * becomes a MenuItem through MenuItemBuilder, whose implicit conversion runs when the builder is
 * added to a list.
 */
namespace Norlerex.Pks.Website.Infrastructure.Menu;

using System.Collections.Generic;
using Norlerex.Pks.Website.Infrastructure.Authorization.PageAuthorization.Permissions;

public sealed class Ast12MenuProvider
{
    private readonly IPermissionProvider PermissionProvider;

    private readonly List<MenuItem> VisibleMainMenuItemsList = new();

    private readonly Dictionary<string, List<MenuItem>> SubMenues = new();

    public Ast12MenuProvider(IPermissionProvider permissionProvider)
    {
        PermissionProvider = permissionProvider;
        LoadPermissions();
    }

    /// <summary>
    /// The flags are compared with true, so null counts as false. A permission marked as both lands
    /// only in the main menu, and order follows PermissionProvider's order.
    /// </summary>
    private void LoadPermissions()
    {
        foreach(var permission in PermissionProvider.Permissions)
            if(permission.IsMainMenuItem == true)
            {
                VisibleMainMenuItemsList.Add(CreatePermissionItem(permission));
            }
            else if(permission.IsSubMenuItem == true)
            {
                var item = CreatePermissionItem(permission);

                if(!SubMenues.ContainsKey(permission.Area))
                    SubMenues.Add(permission.Area, new List<MenuItem> { item });
                else
                    SubMenues[permission.Area].Add(item);
            }
    }

    public List<MenuItem> VisibleMainMenuItems()
    {
        return VisibleMainMenuItemsList;
    }

    /// <summary>
    /// An unknown area gives a new empty list; a known one returns the stored list itself, so
    /// changes made by the caller alter the menu.
    /// </summary>
    public List<MenuItem> SubMenuItemsFor(string area)
    {
        if(!SubMenues.ContainsKey(area))
            return new List<MenuItem>();

        return SubMenues[area];
    }

    /// <summary>
    /// Missing role flags default to false, which leaves that group out of the item's UserGroups.
    /// </summary>
    private static MenuItemBuilder CreatePermissionItem(PermissionItem item)
    {
        return new MenuItemBuilder()
            .CreateMenuItem(new RoutingInfo(item.Area, item.ControllerBaseName, item.ControllerExtension, item.Action), item.LanguageKey)
            .WithIcon(item.IconName)
            .ForOperator(item.Operator ?? false)
            .ForSupervisor(item.Supervisor ?? false)
            .ForExpert(item.Expert ?? false)
            .ForNorlerexService(item.NorlerexService ?? false);
    }
}
