/*
 * Plugs the application's own authentication into ASP.NET Core. For each request it asks the
 * handler selector for a handler and gets a user from it. The user then passes activity,
 * user-group and locality checks. Only after all of them does it build a claims ticket. Every
 * exception is turned into a failed result with that exception's message.
 */
using System.Security.Claims;
using System.Text.Encodings.Web;
using Norlerex.Smart.Services.Hardware.Settings.Users.Model;
using Norlerex.Smart.WebApi.Infrastructure.Authentication.Handler;
using Norlerex.Smart.WebApi.Infrastructure.Extensions;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace Norlerex.Smart.WebApi.Infrastructure.Authentication
{
    public sealed class WebApiAuthenticationHandler : AuthenticationHandler<AuthenticationSchemeOptions>
    {
        private readonly AuthenticationHandlerDetermination AuthenticationHandlerDetermination;
        private readonly HttpRequestFunctions HttpRequestFunctions;

        public WebApiAuthenticationHandler(
            IOptionsMonitor<AuthenticationSchemeOptions> options,
            ILoggerFactory logger,
            UrlEncoder encoder,
            ISystemClock clock,
            AuthenticationHandlerDetermination authenticationHandlerDetermination,
            HttpRequestFunctions httpRequestFunctions)
            : base(options, logger, encoder, clock)
        {
            AuthenticationHandlerDetermination = authenticationHandlerDetermination;
            HttpRequestFunctions = httpRequestFunctions;
        }

        protected override async Task<AuthenticateResult> HandleAuthenticateAsync()
        {
            User user = null;

            try
            {
                // A null handler leaves user null, so the request fails below before
                // handler.GetType is reached.
                IApiAuthenticationHandler handler = AuthenticationHandlerDetermination.FindAuthenticationHandlerForRequest(Request);

                if (handler != null)
                    user = await handler.GetUserFromHandlerOrNull(Request);

                // The checks run in order and the first failing one supplies the message.
                if (user == null)
                    return AuthenticateResult.Fail("Invalid Username or Password.");

                if (!user.IsUserActive)
                    return AuthenticateResult.Fail("Account is deactivated.");

                // Relies on the enum order of UserGroup. Groups below Expert pass only through the
                // local handler; for example, a lower-group user from a local request is accepted,
                // while the same user with an API key is rejected.
                if (user.UserGroup < UserGroup.Expert &&
                    handler.GetType() != typeof(LocalAuthenticationHandler))
                    return AuthenticateResult.Fail("User with user group 'Expert' needed for request.");

                // The service group is checked against the request's locality directly, not
                // against the chosen handler.
                if (user.UserGroup == UserGroup.NorlerexService && !HttpRequestFunctions.IsLocal(Request))
                    return AuthenticateResult.Fail("Service account can not access api.");

                return ProcessAuthenticationForAuthorizedUser(user);
            }
            catch (Exception exception)
            {
                // Covers licence and parsing exceptions from the handlers too; their message
                // becomes the failure reason.
                return AuthenticateResult.Fail(exception.Message);
            }
        }

        private AuthenticateResult ProcessAuthenticationForAuthorizedUser(User user)
        {
            // The identifier claim uses the invariant culture, so the user id text does not depend
            // on server locale.
            var claims = new[]
            {
                new Claim(ClaimTypes.NameIdentifier, user.UserId.ToString(System.Globalization.CultureInfo.InvariantCulture)),
                new Claim(ClaimTypes.Name, user.UserName)
            };

            // Both the identity and the ticket carry this scheme's name, linking the principal to
            // this handler.
            var identity = new ClaimsIdentity(claims, Scheme.Name);
            var principal = new ClaimsPrincipal(identity);
            var ticket = new AuthenticationTicket(principal, Scheme.Name);

            return AuthenticateResult.Success(ticket);
        }
    }
}
