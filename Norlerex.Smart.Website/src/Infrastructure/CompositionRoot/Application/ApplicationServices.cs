/*
 * Registers the website's user, authentication, sign-in and update-check services into the shared
 * service collection. The constructor only stores the collection, and Register must then be called
 * to add the entries. Most entries are scoped, so each request gets its own instance.
 */
using Norlerex.Smart.Services.Hardware.Internal.Security;
using Norlerex.Smart.Services.Hardware.Settings.Users;
using Norlerex.Smart.Services.Infrastructure.Configuration;
using Norlerex.Smart.Services.Infrastructure.Update;
using Norlerex.Smart.Website.Areas.Account.Login;
using Norlerex.Update.Client.Check;
using Microsoft.Extensions.DependencyInjection;

namespace Norlerex.Smart.Website.Infrastructure.CompositionRoot.Application;
public sealed class ApplicationServices
{
    private readonly IServiceCollection Services;

    public ApplicationServices(IServiceCollection services)
    {
        Services = services;
    }
    public void Register()
    {
        RegisterSettingsServices();
        RegisterAuthentificationServices();
    }

    private void RegisterAuthentificationServices()
    {
        _ = Services.AddScoped<IUserService, UserService>();
        _ = Services.AddScoped<IAuthenticationService, AuthenticationService>();
        _ = Services.AddScoped<ISignInService, SignInService>();

        // This class is registered under its own type, so consumers resolve it directly rather
        // than through an interface.
        _ = Services.AddScoped<Areas.Account.Login.AuthenticationAndSignIn>();
    }

    private void RegisterSettingsServices()
    {
        _ = Services.AddScoped<IUpdateProvider, DefaultUpdateProvider>();
        _ = Services.AddScoped<IUpdateChecker, UpdateChecker>();
        // As a singleton, one instance lives for the whole application, so it must not take scoped
        // services such as the update provider as constructor dependencies.
        _ = Services.AddSingleton<IConfigurationService, ConfigurationService>();
        _ = Services.AddScoped<UpdateProviderForLogin>();
    }
}
