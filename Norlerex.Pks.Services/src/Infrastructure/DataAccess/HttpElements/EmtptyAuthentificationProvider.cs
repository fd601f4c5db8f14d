/*
 * Returns a basic-scheme authorization header with no parameter, regardless of any user or
 * request.
 */
using System.Net.Http.Headers;

namespace Norlerex.Pks.Services.Infrastructure.DataAccess.HttpElements
{
    public class EmtptyAuthentificationProvider : IAuthentificationProvider
    {
        public AuthenticationHeaderValue GetAuthentification()
        {
            return new AuthenticationHeaderValue("basic");
        }
    }
}
