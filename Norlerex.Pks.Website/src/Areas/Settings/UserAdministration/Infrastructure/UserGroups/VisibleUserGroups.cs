/*
 * Marks Expert, Supervisor and Operator as the visible user groups; Groups lists them in that
 * order and IsVisible accepts only them.
 */
using System.Collections.Generic;

using Norlerex.Pks.Services.Hardware.Settings.Users.Model;

namespace Norlerex.Pks.Website.Areas.Settings.UserAdministration.Infrastructure.UserGroups
{
    public sealed class VisibleUserGroups
    {
        public List<UserGroup> Groups
        {
            get
            {
            	// Each read builds a new list, so callers may modify it without affecting later
            	// reads.
            	var visibleUserGroups = new List<UserGroup>();
	            visibleUserGroups.Add(UserGroup.Expert);
	            visibleUserGroups.Add(UserGroup.Supervisor);
                visibleUserGroups.Add(UserGroup.Operator);
            	return visibleUserGroups;
            }
        }

        public bool IsVisible(UserGroup userGroup)
        {
            // Repeats the three groups in Groups, so a group added to one member must also be
            // added to the other.
            if (userGroup == UserGroup.Expert) return true;
            if (userGroup == UserGroup.Supervisor) return true;
            if (userGroup == UserGroup.Operator) return true;

            return false;
        }
    }
}
