/*
 * Resolves, asynchronously, the User behind an incoming HTTP request, or null if there is none.
 */
using Norlerex.Smart.Services.Hardware.Settings.Users.Model;
using Microsoft.AspNetCore.Http;

namespace Norlerex.Smart.WebApi.Infrastructure.Authentication.Handler;

public interface IApiAuthenticationHandler
{
    Task<User> GetUserFromHandlerOrNull(HttpRequest request);  
}
