using System.Collections.Generic;
using Norlerex.Smart.Services.Hardware.Settings.Users.Model;

namespace Norlerex.Smart.Website.Infrastructure.Authorization.PageAuthorization.Permissions
{
    /// <summary>
    /// One row of the permission CSV: a menu or page entry and the user groups allowed to open it.
    /// </summary>
    public sealed class PermissionItem
    {
        /// <summary>
        /// For master data vraibles we assume that they are never null and they have a
        /// meaningful value
        /// </summary>
        public string ControllerFullname => this.ControllerBaseName + this.ControllerExtension;
        public string Area { get; set; }
        public string ControllerBaseName { get; set; }
        public string ControllerExtension { get; set; }
        public string Action { get; set; }
        public string LanguageKey { get; set; }
        public string IconName { get; set; }
        public bool? IsMainMenuItem { get; set; }
        public bool? IsSubMenuItem { get; set; }
        public bool? Operator { get; set; }
        public bool? Supervisor { get; set; }
        public bool? Expert { get; set; }
        public bool? NorlerexService { get; set; }

        /// <summary>
        /// Returns all <see cref="UserGroup"/> instances allowed to execute the action.
        /// </summary>
        public List<UserGroup> UserGroups
        {
            get
            {
                // A new list is built on every call. A null flag counts as false.
                var ret = new List<UserGroup>();

                if (this.Operator.GetValueOrDefault())
                    ret.Add(UserGroup.Operator);

                if (this.Supervisor.GetValueOrDefault())
                    ret.Add(UserGroup.Supervisor);

                if (this.Expert.GetValueOrDefault())
                    ret.Add(UserGroup.Expert);

                // The NorlerexService column maps to UserGroup.NorlerexService.
                if (this.NorlerexService.GetValueOrDefault())
                    ret.Add(UserGroup.NorlerexService);

                return ret;
            }
        }
    }
}
