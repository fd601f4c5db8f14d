using System.Net.Http.Headers;

namespace Norlerex.Pks.Services.Infrastructure.DataAccess.HttpElements
{
    /// <summary>
    /// Supplies the authentication header for API requests.
    /// </summary>
    public interface IAuthentificationProvider
    {
        AuthenticationHeaderValue GetAuthentification();
    }
}
