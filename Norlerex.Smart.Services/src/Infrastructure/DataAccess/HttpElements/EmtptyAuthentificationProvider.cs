/*
 * Returns an Authorization header with the "basic" scheme and no parameter on every call.
 */
using System.Net.Http.Headers;

namespace Norlerex.Smart.Services.Infrastructure.DataAccess.HttpElements;

public class EmtptyAuthentificationProvider : IAuthentificationProvider
{
    public AuthenticationHeaderValue GetAuthentification()
    {
        return new AuthenticationHeaderValue("basic");
    }
}
