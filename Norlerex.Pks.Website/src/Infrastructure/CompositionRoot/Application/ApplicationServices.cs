/*
 * Registers update, configuration, user, authentication, sign-in and sequence services on a
 * service collection given to the constructor. Register runs the settings group and then the
 * authentication group. Most registrations are scoped, so each request scope gets its own
 * instances. The configuration service is a singleton shared by every scope.
 */
using Microsoft.Extensions.DependencyInjection;
using Norlerex.Pks.Services.Hardware.Internal.Security;
using Norlerex.Pks.Services.Hardware.Sequences;
using Norlerex.Pks.Services.Hardware.Settings.Users;

using Norlerex.Pks.Services.Infrastructure.Configuration;
using Norlerex.Pks.Services.Infrastructure.Update;

using Norlerex.Update.Client.Check;

using ISignInService = Norlerex.Pks.Services.Hardware.Internal.Security.ISignInService;
using SignInService = Norlerex.Pks.Services.Hardware.Internal.Security.SignInService;

namespace Norlerex.Pks.Website.Infrastructure.CompositionRoot.Application
{
    public sealed class ApplicationServices
    {
        private readonly IServiceCollection Services;

        public ApplicationServices(IServiceCollection services)
        {
            Services = services;
        }

        public void Register()
        {
            // When the same service type is registered more than once, a single resolution returns
            // the last registration, so order matters only if another register adds these types
            // again.
            RegisterSettingsServices();
            RegisterAuthentificationServices();
        }

        private void RegisterAuthentificationServices()
        {
            Services.AddScoped<IUserService, UserService>();
            Services.AddScoped<IAuthenticationService, AuthenticationService>();
            Services.AddScoped<ISignInService, SignInService>();
            // These classes are registered as themselves, so they resolve only by their concrete
            // type.
            Services.AddScoped<Areas.Account.Login.AuthenticationAndSignIn>();
            Services.AddScoped<Areas.Account.Login.UpdateProviderForLogin>();
            Services.AddScoped<ISequenceService, SequenceService>();
        }

        private void RegisterSettingsServices()
        {
            Services.AddScoped<IUpdateProvider, DefaultUpdateProvider>();
            Services.AddScoped<IUpdateChecker, UpdateChecker>();
            // Singleton, so one ConfigurationService is shared across every request and scope for
            // the application's lifetime.
            Services.AddSingleton<IConfigurationService, ConfigurationService>();
        }
    }
}
