/*
 * Decides whether a signed-in principal may edit by looking at its first role only: no role
 * denies, an Operator role compared case-insensitively denies, and any other role allows.
 */
using System.Security.Claims;
using System.Linq;
using Norlerex.Core.Base.Utilitites.Extensions;
using Norlerex.Mvc.Core.Extensions.Security;
using Norlerex.Pks.Website.Infrastructure.Security;
using Norlerex.Pks.Services.Hardware.Settings.Users.Model;

namespace Norlerex.Pks.Website.Infrastructure.Authorization.ViewModelAuthorization
{
    public sealed class AuthorizationProvider : IAuthorizationProvider
    {
        public bool IsAllowedToEdit(ClaimsPrincipal user)
        {
            // A user with several roles is judged solely on the first one GetUserRoles returns.
            string userRole = user.GetUserRoles().FirstOrDefault();
            if (userRole == null)
                return false;

            if (userRole.IsTheSameIgnoreCase(UserGroup.Operator.ToString()))
                return false;

            return true;
        }
    }
}
