/*
 * Contract that resolves the user behind an HTTP request, or returns null when the handler finds
 * none.
 */
using Norlerex.Pks.Services.Hardware.Settings.Users.Model;
using Microsoft.AspNetCore.Http;
using System.Threading.Tasks;

namespace Norlerex.Pks.WebApi.Infrastructure.Authentication.Handler
{
    public interface IApiAuthenticationHandler
    {
        Task<User> GetUserFromHandlerOrNull(HttpRequest request);
    }
}
