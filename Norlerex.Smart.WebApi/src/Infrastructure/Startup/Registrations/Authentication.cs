/*
 * Registers the authentication services: an encryption provider, the user authentication service,
 * the handler-determination service and the concrete authentication handlers. All of these are
 * scoped, so each request scope gets its own instances, while the WebSocket authentication store
 * is the only singleton.
 */
using Norlerex.Core.Base.Utilitites.Security.Encryption;
using Norlerex.Mvc.Core.Startup.ServiceRegistration;
using Norlerex.Smart.WebApi.Domain.Internal.WebsocketAuth.Storage;
using Norlerex.Smart.WebApi.Infrastructure.Authentication;
using Norlerex.Smart.WebApi.Infrastructure.Authentication.Handler;
using Microsoft.Extensions.DependencyInjection;

namespace Norlerex.Smart.WebApi.Infrastructure.Startup.Registrations;

public sealed class Authentication : IServiceRegistration {
    /// <summary>
    /// StepNumber 100 is the same value the Cronologic registration uses.
    /// </summary>
    public int StepNumber { get => 100; }

    public void Register(IServiceCollection services) {
        services.AddScoped<IEncryptionProvider, DefaultEncryptionProvider>();
        services.AddScoped<IUserAuthenticationService, UserAuthenticationService>();

        services.AddScoped<AuthenticationHandlerDetermination>();

        // As a singleton, whatever WebSocketAuth holds is shared by every request and outlives
        // each request scope.
        services.AddSingleton<IWebSocketAuth, WebSocketAuth>();
        RegisterAuthentificationTypes(services);
    }

    private static void RegisterAuthentificationTypes(IServiceCollection services) {
        services.AddScoped<BasicAuthenticationHandler>();
        services.AddScoped<LocalAuthenticationHandler>();
        services.AddScoped<ApiKeyAuthenticationHandler>();
        services.AddScoped<AnonymousHandler>();
        services.AddScoped<WebSocketAuthHandler>();
    }
}
