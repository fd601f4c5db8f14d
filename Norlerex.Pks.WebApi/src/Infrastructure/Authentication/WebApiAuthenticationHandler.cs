/*
 * Connects the request-specific handlers to ASP.NET Core authentication. It asks
 * AuthenticationHandlerDetermination for a handler, lets that handler resolve the user, and
 * applies account checks before issuing a ticket. Any exception thrown along the way, such as the
 * missing-licence exception from the API key handler, becomes a failed result carrying its message
 * instead of propagating.
 */
using Norlerex.Pks.Services.Hardware.Settings.Users.Model;
using Norlerex.Pks.WebApi.Infrastructure.Authentication.Handler;
using Norlerex.Pks.WebApi.Infrastructure.Extensions;
using Microsoft.AspNetCore.Authentication;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System;
using System.Globalization;
using System.Security.Claims;
using System.Text.Encodings.Web;
using System.Threading.Tasks;

namespace Norlerex.Pks.WebApi.Infrastructure.Authentication
{
    public sealed class WebApiAuthenticationHandler : AuthenticationHandler<AuthenticationSchemeOptions>
    {
        private readonly AuthenticationHandlerDetermination AuthenticationHandlerDetermination;
        private readonly HttpRequestFunctions HttpRequestFunctions;

        public WebApiAuthenticationHandler(IOptionsMonitor<AuthenticationSchemeOptions> options, ILoggerFactory logger, UrlEncoder encoder, ISystemClock clock, AuthenticationHandlerDetermination authenticationHandlerDetermination, HttpRequestFunctions httpRequestFunctions) : base(options, logger, encoder, clock)
        {
            AuthenticationHandlerDetermination = authenticationHandlerDetermination;
            HttpRequestFunctions = httpRequestFunctions;
        }

        protected override async Task<AuthenticateResult> HandleAuthenticateAsync()
        {
            User user = null;
            try
            {
                // The Expert exemption below compares the exact type. Only a
                // LocalAuthenticationHandler instance itself, not a subclass, lets users of lower
                // groups through.
                IApiAuthenticationHandler handler = AuthenticationHandlerDetermination.FindAuthenticationHandlerForRequest(Request);
                if (handler != null)
                    user = await handler.GetUserFromHandlerOrNull(Request);

                // A null handler also leaves user null. The handler is therefore non-null by the
                // time the group check below calls GetType.
                if (user == null)
                    return AuthenticateResult.Fail("Invalid Username or Password.");

                // Check is account is activated
                if (!user.IsUserActive)
                    return AuthenticateResult.Fail("Account is deactivated.");

                // Check if usergroup is at least expert
                if (user.UserGroup < UserGroup.Expert && handler.GetType() != typeof(LocalAuthenticationHandler))
                    return AuthenticateResult.Fail("User with user group 'Expert' needed for request.");

                // Users of the service group are refused on any non-local request, even after
                // passing the group check above. Taken together, a remote request needs an active
                // user whose group is at least Expert by enum value and is not the service group.
                if (user.UserGroup == UserGroup.NorlerexService && !HttpRequestFunctions.IsLocal(Request))
                    return AuthenticateResult.Fail("Service account can not access api.");

                return ProcessAuthenticationForAuthorizedUser(user);
            }
            catch (Exception ex)
            {
                return AuthenticateResult.Fail(ex.Message);
            }
        }

        /// <summary>
        /// The ticket carries two claims under this handler's scheme name: the user id in
        /// invariant-culture form as NameIdentifier, and the user name as Name.
        /// </summary>
        private AuthenticateResult ProcessAuthenticationForAuthorizedUser(User user)
        {
            // Create authenticated user
            var claims = new[] {
                    new Claim(ClaimTypes.NameIdentifier, user.UserId.ToString(CultureInfo.InvariantCulture)),
                    new Claim(ClaimTypes.Name, user.UserName),
                };
            ClaimsIdentity identity = new ClaimsIdentity(claims, Scheme.Name);
            ClaimsPrincipal principal = new ClaimsPrincipal(identity);
            AuthenticationTicket ticket = new AuthenticationTicket(principal, Scheme.Name);

            return AuthenticateResult.Success(ticket);
        }
    }
}
