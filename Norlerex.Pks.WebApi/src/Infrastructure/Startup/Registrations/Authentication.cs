/*
 * Registers the encryption provider, the user authentication service, the handler selection and
 * the authentication handlers in the dependency injection container. Register adds the core
 * services first and then the handler types.
 */
using Norlerex.Core.Base.Utilitites.Security.Encryption;
using Norlerex.Mvc.Core.Startup.ServiceRegistration;
using Norlerex.Pks.WebApi.Domain.Internal.WebsocketAuth.Storage;
using Norlerex.Pks.WebApi.Infrastructure.Authentication;
using Norlerex.Pks.WebApi.Infrastructure.Authentication.Handler;
using Microsoft.Extensions.DependencyInjection;

namespace Norlerex.Pks.WebApi.Infrastructure.Startup.Registrations
{
    public sealed class Authentication : IServiceRegistration
    {
        public int StepNumber => 100;

        public void Register(IServiceCollection services)
        {
            services.AddScoped<IEncryptionProvider, DefaultEncryptionProvider>();
            services.AddScoped<IUserAuthenticationService, UserAuthenticationService>();
            services.AddScoped<AuthenticationHandlerDetermination>();
			// As a singleton, one WebSocketAuth instance is shared by every request for the
			// application's lifetime. The scoped services above get a new instance per scope
			// instead.
			services.AddSingleton<IWebSocketAuth, WebSocketAuth>();

			RegisterAuthentificationTypes(services);
        }

        /// <summary>
        /// Each handler is registered by its concrete class, so it can be resolved by type and is
        /// created once per scope.
        /// </summary>
        private static void RegisterAuthentificationTypes(IServiceCollection services)
        {
            services.AddScoped<BasicAuthenticationHandler>();
            services.AddScoped<LocalAuthenticationHandler>();
            services.AddScoped<ApiKeyAuthenticationHandler>();
            services.AddScoped<AnonymousHandler>();
			services.AddScoped<WebSocketAuthHandler>();
        }
    }

}
