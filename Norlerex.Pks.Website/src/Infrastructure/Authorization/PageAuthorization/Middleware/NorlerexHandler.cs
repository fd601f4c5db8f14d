/*
 * Decides NorlerexRequirement by the user's role claim and the page being requested. The claim
 * value is mapped to a UserGroup through a case-insensitive name table filled once in the
 * constructor, then the permission provider is asked for items for that group and the route's area
 * and controller. The requirement succeeds only when at least one item comes back; otherwise the
 * handler leaves it unmet, so access is refused unless another handler succeeds.
 */
using Norlerex.Core.Base.Utilitites.Extensions;
using Norlerex.Pks.Services.Hardware.Settings.Users.Model;
using Norlerex.Pks.Website.Infrastructure.Authorization.PageAuthorization.Permissions;
using Norlerex.Mvc.Core.Extensions.Routing;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;

namespace Norlerex.Pks.Website.Infrastructure.Authorization.PageAuthorization.Middleware
{
    public class NorlerexHandler : AuthorizationHandler<NorlerexRequirement>
    {
        private readonly IPermissionProvider PermissionProvider;
        private readonly IHttpContextAccessor HttpContextAccessor;
        /// <summary>
        /// Keys are the enum member names compared ignoring case, so a claim value differing from a
        /// name only in letter case still finds that group.
        /// </summary>
        private readonly Dictionary<string, UserGroup> StringToUserGroups = new Dictionary<string, UserGroup>(StringComparer.OrdinalIgnoreCase);

        public NorlerexHandler(IPermissionProvider permissionProvider, IHttpContextAccessor httpContextAccessor)
        {
            PermissionProvider = permissionProvider;
            HttpContextAccessor = httpContextAccessor;
            CacheUserGroups();
        }

        protected override Task HandleRequirementAsync(AuthorizationHandlerContext context, NorlerexRequirement requirement)
        {
            return RequestAllowed(context, requirement);
        }

        protected virtual Task RequestAllowed(AuthorizationHandlerContext context, NorlerexRequirement requirement)
        {
            Claim? userGroupClaim = GetUserGroupClaim(context);
            // Without a role claim the requirement is simply left unmet; Task.FromResult(0) is
            // just an already completed task.
            if (userGroupClaim == null)
                return Task.FromResult(0);

            UserGroup userGroup = GetUserGroupFromClaim(userGroupClaim);
            if (RequestIsAllowed(userGroup))
            {
                context.Succeed(requirement);
                return Task.CompletedTask;
            }

            return Task.FromResult(0);
        }

        private static Claim? GetUserGroupClaim(AuthorizationHandlerContext context)
        {
            // Looks for the standard role claim type, the same string as ClaimTypes.Role, compared
            // ignoring case; the first match wins.
            return context.User.Claims.FirstOrDefault(x => x.Type.IsTheSameIgnoreCase("http://schemas.microsoft.com/ws/2008/06/identity/claims/role"));
        }

        private UserGroup GetUserGroupFromClaim(Claim userGroupClaim)
        {
            // A value that names no UserGroup member makes the dictionary indexer throw
            // KeyNotFoundException.
            return StringToUserGroups[userGroupClaim.Value];
        }

        protected virtual bool RequestIsAllowed(UserGroup group)
        {
            // Needs an active request; area and controller are read from the current route data.
            RouteData? routeData = HttpContextAccessor.HttpContext!.GetRouteData();
            IReadOnlyCollection<PermissionItem> permissionItems = PermissionProvider.GetItems(
                group,
                routeData.GetAreaFromRouteData(),
                routeData.GetControllerFromRouteData());
            return permissionItems.Any();
        }

        private void CacheUserGroups()
        {
            var userGroupNames = Enum.GetValues(typeof(UserGroup));
            foreach (UserGroup userGroup in userGroupNames)
            {
                StringToUserGroups.Add(userGroup.ToString(), userGroup);
            }
        }
    }
}
