/*
 * Fluent builder that collects routing data, a language key, an icon and a set of user groups,
 * then becomes a MenuItem through an implicit conversion. Calls chain because each method returns
 * the same builder. CreateMenuItem has to run before the conversion, or the routing fields stay
 * null.
 */
namespace Norlerex.Pks.Website.Infrastructure.Menu;

using System.Collections.Generic;
using System.Linq;
using Norlerex.Pks.Services.Hardware.Settings.Users.Model;

public sealed class MenuItemBuilder
{
    /// <summary>
    /// A set, so flagging the same group twice keeps one entry.
    /// </summary>
    private readonly HashSet<UserGroup> UserGroups = new();

    private string Area;
    private string ControllerBaseName;
    private string ControllerExtension;
    private string Action;
    private string LanguageKey;
    private string IconName;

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

    /// <summary>
    /// A false argument leaves the groups unchanged; it never removes a group.
    /// </summary>
    public MenuItemBuilder ForOperator(bool value)
    {
        if(value)
            AddUserGroup(UserGroup.Operator);

        return this;
    }

    public MenuItemBuilder ForSupervisor(bool value)
    {
        if(value)
            AddUserGroup(UserGroup.Supervisor);

        return this;
    }

    public MenuItemBuilder ForExpert(bool value)
    {
        if(value)
            AddUserGroup(UserGroup.Expert);

        return this;
    }

    public MenuItemBuilder ForNorlerexService(bool value)
    {
        if(value)
            AddUserGroup(UserGroup.NorlerexService);

        return this;
    }

    private void AddUserGroup(UserGroup group)
    {
        if(!UserGroups.Contains(group))
        {
            UserGroups.Add(group);
        }
    }

    public static implicit operator MenuItem(MenuItemBuilder menuItemBuilder)
    {
        // The constructor gets no groups and so computes an empty UserGroupsString; the
        // initializer then replaces UserGroups with the collected set.
        var instance = new MenuItem(
            new RoutingInfo(menuItemBuilder.Area, menuItemBuilder.ControllerBaseName, menuItemBuilder.ControllerExtension,
                menuItemBuilder.Action), menuItemBuilder.LanguageKey)
        {
            UserGroups = menuItemBuilder.UserGroups.ToArray()
        };

        // Recomputed because the constructor's copy was taken before UserGroups was replaced.
        instance.UserGroupsString = instance.UserGroups.Select(c => c.ToString()).ToArray();

        // A null, empty or whitespace icon leaves IconName null.
        if(!string.IsNullOrWhiteSpace(menuItemBuilder.IconName))
            instance.IconName = menuItemBuilder.IconName;

        return instance;
    }
}
