/*
 * Lists the user groups the administration forms offer, and tests whether a group is one of those
 * same three.
 */
using Norlerex.Smart.Services.Hardware.Settings.Users.Model;
using System.Collections.Generic;
using UserGroup = Norlerex.Smart.Services.Hardware.Settings.Users.Model.UserGroup;

namespace Norlerex.Smart.Website.Areas.Settings.UserAdministration.Infrastructure.UserGroups
{
    public sealed class VisibleUserGroups
    {
        /// <summary>
        /// Builds a fresh list on each access, so a caller can change its copy without affecting
        /// anyone else.
        /// </summary>
        public List<UserGroup> Groups => new List<UserGroup>
        {
            UserGroup.Operator,
            UserGroup.Supervisor,
            UserGroup.Expert
        };

        /// <summary>
        /// Must stay in step with Groups: any group other than these three returns false.
        /// </summary>
        public bool IsVisible(UserGroup userGroup)
        {
            if (userGroup == UserGroup.Operator) return true;
            if (userGroup == UserGroup.Supervisor) return true;
            if (userGroup == UserGroup.Expert) return true;

            return false;
        }
    }
}
