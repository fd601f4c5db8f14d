/*
 * Holds the data for one menu link: route parts, translation key, icon and the user groups allowed
 * to see it, plus values derived from them for rendering.
 */
using Norlerex.Mvc.Core.Extensions.HtmlHelper;
using Norlerex.Smart.Services.Hardware.Settings.Users.Model;
using System.Linq;

namespace Norlerex.Smart.Website.Infrastructure.Menu
{
    public sealed class MenuItem
    {
        public MenuItem()
        {
        }

        public MenuItem(RoutingInfo routingInfo, string languageKey, string iconName, params UserGroup[] userGroups)
            : this(routingInfo, languageKey, userGroups)
        {
            IconName = iconName;
        }

        /// <summary>
        /// UserGroupsString and MenuLinkLocation are computed only here, from the values passed in.
        /// Assigning properties afterwards does not refresh them, which is why MenuItemBuilder
        /// recomputes UserGroupsString after replacing UserGroups.
        /// </summary>
        public MenuItem(RoutingInfo routingInfo, string languageKey, params UserGroup[] userGroups)
        {
            Area = routingInfo.Area;
            ControllerBase = routingInfo.ControllerBaseName;
            ControllerExtension = routingInfo.ControllerExtension;
            Action = routingInfo.Action;
            LanguageKey = languageKey;
            UserGroups = userGroups;

            UserGroupsString = UserGroups.Select(c => c.ToString()).ToArray();
            MenuLinkLocation =
                new MenuLinkLocation(Action, Area, ControllerBase, ControllerExtension);
        }

        public string Area { get; set; }

        public string ControllerBase { get; set; }

        public string ControllerExtension { get; set; }

        /// <summary>
        /// Plain concatenation: for example "Licence" and "Controller" give "LicenceController". A
        /// null part contributes nothing.
        /// </summary>
        public string ControllerFullName => ControllerBase + ControllerExtension;

        public string Action { get; set; }

        public string LanguageKey { get; set; }

        public UserGroup[] UserGroups { get; set; }

        public string[] UserGroupsString { get; set; }

        public string IconName { get; set; }

        public MenuLinkLocation MenuLinkLocation { get; set; }
    }
}
