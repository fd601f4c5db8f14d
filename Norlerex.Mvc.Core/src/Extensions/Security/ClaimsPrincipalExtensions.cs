/*
 * Reads role and user-id claims from a ClaimsPrincipal, matching claim types against the standard
 * role and name-identifier URIs without regard to case.
 */
using System.Linq;
using System.Security.Claims;

using Norlerex.Core.Base.Utilitites.Extensions;

namespace Norlerex.Mvc.Core.Extensions.Security
{
    public static class ClaimsPrincipalExtensions
    {
        public static string[] GetUserRoles(this ClaimsPrincipal principal)
        {
            return principal.Claims
                .Where(IsRole)
                .Select(x => x.Value)
                .ToArray();
        }

        /// <summary>
        /// Returns true at the first role claim whose value appears in userGroups. Contains
        /// compares values case-sensitively, and an empty userGroups gives false.
        /// </summary>
        public static bool IsMemberOfAnyRoles(this ClaimsPrincipal principal, params string[] userGroups)
        {
            foreach (Claim claim in principal.Claims)
            {
                if (IsRole(claim) && userGroups.Contains(claim.Value))
                {
                    return true;
                }
            }

            return false;
        }

        public static string GetUserId(this ClaimsPrincipal principal)
        {
            // Takes the first name-identifier claim and returns an empty string when there is
            // none.
            Claim? claim = principal.Claims.FirstOrDefault(IsNameIdentifier);
            return claim != null ? claim.Value : string.Empty;
        }

        private static bool IsNameIdentifier(Claim x)
        {
            return x.Type.IsTheSameIgnoreCase(ClaimTypes.NameIdentifier);
        }

        private static bool IsRole(Claim x)
        {
            return x.Type.IsTheSameIgnoreCase(ClaimTypes.Role);
        }
    }
}
