/*
 * Decides from a claims principal whether that user may edit.
 */
using System.Security.Claims;

namespace Norlerex.Smart.Website.Infrastructure.Security
{
  public interface IAuthorizationProvider
  {
    bool IsAllowedToEdit(ClaimsPrincipal user);
  }
}
