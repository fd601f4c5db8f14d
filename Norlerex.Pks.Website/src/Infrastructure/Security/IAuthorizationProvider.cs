using System.Security.Claims;

namespace Norlerex.Pks.Website.Infrastructure.Security
{
  public interface IAuthorizationProvider
  {
    bool IsAllowedToEdit(ClaimsPrincipal user);
  }
}
