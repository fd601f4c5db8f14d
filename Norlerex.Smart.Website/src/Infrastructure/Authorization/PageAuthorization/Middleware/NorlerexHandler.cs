/*
 * Grants NorlerexRequirement when the user's role claim names a user group that has at least one
 * permission row for the area and controller of the current route. The constructor fills a
 * case-insensitive name-to-group map once, and every later request reads it.
 * HandleRequirementAsync passes to RequestAllowed, which takes the first role claim, turns its
 * value into a UserGroup, and asks the permission provider for matching rows via RequestIsAllowed.
 * When there is no role claim or no matching row, the handler returns without calling Succeed, so
 * this handler leaves the requirement unmet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using Norlerex.Core.Base.Utilitites.Extensions;
using Norlerex.Mvc.Core.Extensions.Routing;
using Norlerex.Smart.Website.Infrastructure.Authorization.PageAuthorization.Permissions;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using UserGroup = Norlerex.Smart.Services.Hardware.Settings.Users.Model.UserGroup;

namespace Norlerex.Smart.Website.Infrastructure.Authorization.PageAuthorization.Middleware
{
    public class NorlerexHandler : AuthorizationHandler<NorlerexRequirement>
    {
        /// <summary>
        /// Each UserGroup member name maps to its value, compared ignoring case, so both "operator"
        /// and "Operator" resolve to the same group.
        /// </summary>
        private readonly Dictionary<string, UserGroup> StringToUserGroups = new Dictionary<string, UserGroup>(StringComparer.OrdinalIgnoreCase);
        private readonly IPermissionProvider PermissionProvider;
        private readonly IHttpContextAccessor HttpContextAccessor;


        public NorlerexHandler(IPermissionProvider permissionProvider, IHttpContextAccessor httpContextAccessor)
        {
            this.PermissionProvider = permissionProvider;
            this.HttpContextAccessor = httpContextAccessor;
            // The map must be filled before any request arrives, because GetUserGroupFromClaim
            // reads it without checking.
            this.CacheUserGroups();
        }

        /// <inheritdoc />
        protected override Task HandleRequirementAsync(AuthorizationHandlerContext context, NorlerexRequirement requirement)
        {
            return this.RequestAllowed(context, requirement);
        }

        protected virtual Task RequestAllowed(AuthorizationHandlerContext context, NorlerexRequirement requirement)
        {
            var userGroupClaim = GetUserGroupClaim(context);

            // A user without a role claim is not failed explicitly; the requirement simply stays
            // unsucceeded.
            if (userGroupClaim == null)
            {
                return Task.FromResult(0);
            }

            var userGroup = this.GetUserGroupFromClaim(userGroupClaim);

            if (this.RequestIsAllowed(userGroup))
            {
                context.Succeed(requirement);
                return Task.CompletedTask;
            }

            return Task.FromResult(0);
        }

        private static Claim GetUserGroupClaim(AuthorizationHandlerContext context)
        {
            // Only the first claim whose type equals ClaimTypes.Role (ignoring case) counts; any
            // further role claims are ignored.
            return context.User.Claims.FirstOrDefault(x => x.Type.IsTheSameIgnoreCase(ClaimTypes.Role));
        }

        private UserGroup GetUserGroupFromClaim(Claim userGroupClaim)
        {
            // The indexer throws KeyNotFoundException when the claim value matches no UserGroup
            // name.
            return this.StringToUserGroups[userGroupClaim.Value];
        }

        protected virtual bool RequestIsAllowed(UserGroup group)
        {
            // The route comes from the current HttpContext through IHttpContextAccessor, so this
            // needs an active request.
            var routeData = this.HttpContextAccessor.HttpContext.GetRouteData();
            var permissions = this.PermissionProvider.GetItems(group, routeData.GetAreaFromRouteData(), routeData.GetControllerFromRouteData());

            // Only area and controller are matched; the Action column plays no part here, so one
            // row for a controller opens every action of it.
            return permissions.Any();
        }

        private void CacheUserGroups()
        {
            var items = (UserGroup[])Enum.GetValues(typeof(UserGroup));
            foreach (var item in items)
            {
                this.StringToUserGroups.Add(item.ToString(), item);
            }
        }
    }

    public sealed class NorlerexRequirement : IAuthorizationRequirement
    {
    }
}
