/*
 * Builds the navigation menu once, at construction, from the permission entries. Main-menu entries
 * go into one list and sub-menu entries into lists keyed by area, each converted implicitly from a
 * MenuItemBuilder to a MenuItem. Later permission changes are not picked up.
 */
using Norlerex.Smart.Website.Infrastructure.Authorization.PageAuthorization.Permissions;
using System;
using System.Collections.Generic;

namespace Norlerex.Smart.Website.Infrastructure.Menu
{
    public sealed class Ast12MenuProvider
    {
        private readonly IPermissionProvider PermissionProvider;

        private readonly List<MenuItem> VisibleMainMenuItemsList = new List<MenuItem>();

        private readonly Dictionary<string, List<MenuItem>> SubMenues = new Dictionary<string, List<MenuItem>>();

        public Ast12MenuProvider(IPermissionProvider permissionProvider)
        {
            PermissionProvider = permissionProvider;
            LoadPermissions();
        }

        private void LoadPermissions()
        {
            // A null flag counts as false. Because of the else, an entry flagged both main and sub
            // lands only in the main list, and an entry with neither flag is skipped.
            foreach (PermissionItem item in PermissionProvider.Permissions)
                if (item.IsMainMenuItem.GetValueOrDefault())
                    VisibleMainMenuItemsList.Add(CreatePermissionItem(item));
                else if (item.IsSubMenuItem.GetValueOrDefault())
                {
                    MenuItemBuilder subMenu = CreatePermissionItem(item);

                    if (!SubMenues.ContainsKey(item.Area))
                        SubMenues.Add(item.Area, new List<MenuItem> { subMenu });
                    else
                        SubMenues[item.Area].Add(subMenu);
                }
        }

        public List<MenuItem> VisibleMainMenuItems()
        {
            return VisibleMainMenuItemsList;
        }

        /// <summary>
        /// Returns the stored list itself, so changes made by the caller alter the menu. An unknown
        /// area yields a fresh empty list each time.
        /// </summary>
        public List<MenuItem> SubMenuItemsFor(string area)
        {
            if (!SubMenues.ContainsKey(area))
                return new List<MenuItem>();
            else
                return SubMenues[area];
        }

        /// <summary>
        /// Null role flags become false, so the item is left out for that group.
        /// </summary>
        private static MenuItemBuilder CreatePermissionItem(PermissionItem item)
        {
            return new MenuItemBuilder()
                .CreateMenuItem(new RoutingInfo(item.Area, item.ControllerBaseName, item.ControllerExtension, item.Action), item.LanguageKey)
                .WithIcon(item.IconName)
                .ForOperator(item.Operator.GetValueOrDefault())
                .ForSupervisor(item.Supervisor.GetValueOrDefault())
                .ForExpert(item.Expert.GetValueOrDefault())
                .ForNorlerexService(item.NorlerexService.GetValueOrDefault());
        }
    }
}
