using Microsoft.AspNetCore.Authorization;

namespace Norlerex.Pks.Website.Infrastructure.Authorization.PageAuthorization.Middleware
{
    /// <summary>
    /// Marker requirement with no data; the decision lives entirely in NorlerexHandler.
    /// </summary>
    public sealed class NorlerexRequirement : IAuthorizationRequirement
    {

    }

}
