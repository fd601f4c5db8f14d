/*
 * Describes one menu link: its routing values, display language key, icon and the user groups
 * allowed to see it.
 */
namespace Norlerex.Pks.Website.Infrastructure.Menu;

using System.Linq;
using Norlerex.Mvc.Core.Extensions.HtmlHelper;
using Norlerex.Pks.Services.Hardware.Settings.Users.Model;

public sealed class MenuItem
{
    public string Area { get; set; }

    public string ControllerBase { get; set; }

    public string ControllerExtension { get; set; }

    /// <summary>
    /// Concatenates the two parts, e.g. base "Users" and extension "Admin" give "UsersAdmin"; a
    /// null part adds nothing.
    /// </summary>
    public string ControllerFullName => ControllerBase + ControllerExtension;

    public string Action { get; set; }

    public string LanguageKey { get; set; }

    public UserGroup[] UserGroups { get; set; }

    /// <summary>
    /// Filled only by the routing constructor; assigning UserGroups later leaves this stale unless
    /// it is recomputed, as MenuItemBuilder does.
    /// </summary>
    public string[] UserGroupsString { get; set; }

    public string IconName { get; set; }

    public MenuLinkLocation MenuLinkLocation { get; set; }

    public MenuItem()
    {
    }

    public MenuItem(RoutingInfo routingInfo, string languageKey, string iconName, params UserGroup[] userGroups)
        : this(routingInfo, languageKey, userGroups)
    {
        IconName = iconName;
    }

    public MenuItem(RoutingInfo routingInfo, string languageKey, params UserGroup[] userGroups)
    {
        Area = routingInfo.Area;
        ControllerBase = routingInfo.ControllerBaseName;
        ControllerExtension = routingInfo.ControllerExtension;
        Action = routingInfo.Action;
        LanguageKey = languageKey;
        UserGroups = userGroups;
        UserGroupsString = UserGroups.Select(c => c.ToString()).ToArray();

        // Built from the routing values at construction and not rebuilt if those properties change
        // afterwards.
        MenuLinkLocation = new MenuLinkLocation(Action, Area, ControllerBase, ControllerExtension);
    }
}
