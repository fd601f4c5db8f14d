/*
 * Allows editing for any user whose first role is not Operator (ignoring case), and denies it when
 * the user has no role.
 */
using System.Linq;
using System.Security.Claims;
using Norlerex.Core.Base.Utilitites.Extensions;
using Norlerex.Mvc.Core.Extensions.Security;
using Norlerex.Smart.Services.Hardware.Settings.Users.Model;
using Norlerex.Smart.Website.Infrastructure.Security;

namespace Norlerex.Smart.Website.Infrastructure.Authorization.ViewModelAuthorization
{
    public sealed class AuthorizationProvider : IAuthorizationProvider
    {
        /// <inheritdoc />
        public bool IsAllowedToEdit(ClaimsPrincipal user)
        {
            // Only the first role is considered, so a user with several roles is judged by
            // whichever comes first.
            var usergroup = user.GetUserRoles().FirstOrDefault();

            if (usergroup == null)
                return false;

            // Every other value passes, including role names that match no UserGroup member.
            if (usergroup.IsTheSameIgnoreCase(nameof(UserGroup.Operator)))
                return false;

            return true;
        }
    }
}
