/*
 * Collects menu item settings through chained calls that each return the same builder, and
 * converts implicitly into a MenuItem. Groups accumulate in a set, so repeating a flag keeps one
 * entry.
 */
using Norlerex.Smart.Services.Hardware.Settings.Users.Model;
using System.Collections.Generic;
using System.Linq;

namespace Norlerex.Smart.Website.Infrastructure.Menu
{
    public sealed class MenuItemBuilder
    {
        /// <summary>
        /// Holds the groups added by the For methods. Passing false never removes a group that an
        /// earlier call added.
        /// </summary>
        private readonly HashSet<UserGroup> UserGroups = new HashSet<UserGroup>();
        private string Area;
        private string ControllerBaseName;
        private string ControllerExtension;
        private string Action;
        private string LanguageKey;
        private string IconName;


        /// <summary>
        /// Without this call the route fields and the key stay null, and the resulting item carries
        /// null route parts.
        /// </summary>
        public MenuItemBuilder CreateMenuItem(RoutingInfo routingInfo, string languageKey)
        {
            Area = routingInfo.Area;
            ControllerBaseName = routingInfo.ControllerBaseName;
            ControllerExtension = routingInfo.ControllerExtension;
            Action = routingInfo.Action;
            LanguageKey = languageKey;
            return this;
        }

        public MenuItemBuilder WithIcon(string icon)
        {
            IconName = icon;
            return this;
        }

        public MenuItemBuilder ForOperator(bool value)
        {
            if (value) AddUserGroup(UserGroup.Operator);
            return this;
        }

        public MenuItemBuilder ForSupervisor(bool value)
        {
            if (value) AddUserGroup(UserGroup.Supervisor);
            return this;
        }

        public MenuItemBuilder ForExpert(bool value)
        {
            if (value) AddUserGroup(UserGroup.Expert);
            return this;
        }

        public MenuItemBuilder ForNorlerexService(bool value)
        {
            if (value) AddUserGroup(UserGroup.NorlerexService);
            return this;
        }

        private void AddUserGroup(UserGroup group)
        {
            if (!UserGroups.Contains(group))
            {
                UserGroups.Add(group);
            }
        }

        public static implicit operator MenuItem(MenuItemBuilder menuItemBuilder)
        {
            // The constructor runs with no groups and computes an empty UserGroupsString. The
            // initializer then replaces UserGroups, so the string array must be rebuilt below to
            // match. For example, Operator and Expert flags give two entries in both arrays.
            var item = new MenuItem(new RoutingInfo(menuItemBuilder.Area, menuItemBuilder.ControllerBaseName, menuItemBuilder.ControllerExtension, menuItemBuilder.Action), menuItemBuilder.LanguageKey)
            {
                UserGroups = menuItemBuilder.UserGroups.ToArray()
            };

            item.UserGroupsString = item.UserGroups.Select(c => c.ToString()).ToArray();

            // A null, empty or whitespace icon leaves IconName at null rather than copying the
            // blank value.
            if (!string.IsNullOrWhiteSpace(menuItemBuilder.IconName))
            {
                item.IconName = menuItemBuilder.IconName;
            }

            return item;
        }
    }
}
