/*
 * Holds one row of the permission table: the area, controller and action an entry applies to, its
 * menu display data, and four nullable group flags. UserGroups turns those flags into a list,
 * which the permission provider uses to index items per group.
 */
using System.Collections.Generic;
using Norlerex.Pks.Services.Hardware.Settings.Users.Model;

namespace Norlerex.Pks.Website.Infrastructure.Authorization.PageAuthorization.Permissions
{
    public sealed class PermissionItem
    {
        /// <summary>
        /// Plain string concatenation: a null part adds nothing, so a missing extension leaves only
        /// the base name.
        /// </summary>
        public string ControllerFullname => ControllerBaseName + ControllerExtension;

        public string Area { get; set; }

        public string ControllerBaseName { get; set; }

        public string ControllerExtension { get; set; }

        public string Action { get; set; }

        public string LanguageKey { get; set; }

        public string IconName { get; set; }

        /// <summary>
        /// Nullable flags; UserGroups reads them with GetValueOrDefault, so null counts as false.
        /// </summary>
        public bool? IsMainMenuItem { get; set; }

        public bool? IsSubMenuItem { get; set; }

        public bool? Operator { get; set; }

        public bool? Supervisor { get; set; }

        public bool? Expert { get; set; }

        public bool? NorlerexService { get; set; }

        public List<UserGroup> UserGroups
        {
            get
            {
                // A new list is built on each read, so changing it does not change the item.
                var userGroups = new List<UserGroup>();
                // Groups are added in a fixed order: Operator, Supervisor, Expert,
                // NorlerexService.
                if (Operator.GetValueOrDefault())
                    userGroups.Add(UserGroup.Operator);
                if (Supervisor.GetValueOrDefault())
                    userGroups.Add(UserGroup.Supervisor);
                if (Expert.GetValueOrDefault())
                    userGroups.Add(UserGroup.Expert);
                if (NorlerexService.GetValueOrDefault())
                    userGroups.Add(UserGroup.NorlerexService);
                return userGroups;
            }
        }
    }
}
