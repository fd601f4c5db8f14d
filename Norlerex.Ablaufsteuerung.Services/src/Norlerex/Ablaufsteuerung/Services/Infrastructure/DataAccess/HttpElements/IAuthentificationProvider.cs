/*
 * Supplies an AuthenticationHeaderValue, the type HttpClient uses for Authorization headers.
 */
using System.Net.Http.Headers;

namespace Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.HttpElements
{
    public interface IAuthentificationProvider
    {
        AuthenticationHeaderValue GetAuthentification();
    }
}
