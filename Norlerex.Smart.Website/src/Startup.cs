using System.Globalization;
using System.Text.Json.Serialization;
using Norlerex.Smart.Website.Infrastructure.Authorization.PageAuthorization.Middleware;
using Norlerex.Smart.Website.Infrastructure.CompositionRoot;
using Norlerex.Smart.Website.Infrastructure.Internationalisation;
using Norlerex.Smart.Website.Infrastructure.Internationalisation.ActionFilters;
using Norlerex.Smart.Website.Infrastructure.Middleware;
using Norlerex.Smart.Website.Infrastructure.Mvc;
using Norlerex.Smart.Website.Infrastructure.Startup;
using Norlerex.Smart.Website.Infrastructure.Startup.Steps;
using FluentValidation.AspNetCore;
using MessagePack;
using MessagePack.Resolvers;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Razor;
using Microsoft.AspNetCore.StaticFiles;
using Microsoft.Extensions.DependencyInjection;

namespace Norlerex.Smart.Website;

/// <summary>
/// Cookie sign-in, the "SettingsPolicy" driven by the permission file, MVC with the site's filters
/// and view locations, the services of IocBuilder and the startup steps.
/// </summary>
public class Startup
{
    private const string SecurityScheme = "NorlerexSecurityScheme";

    public void ConfigureServices(IServiceCollection services)
    {
        MessagePackSerializer.DefaultOptions = MessagePackSerializerOptions.Standard.WithResolver(ContractlessStandardResolver.Instance);

        var loginPath = new PathString("/Account/Login/");
        services.AddAuthentication(SecurityScheme).AddCookie(SecurityScheme, options =>
        {
            options.AccessDeniedPath = loginPath;
            options.LoginPath = loginPath;
            options.LogoutPath = loginPath;
        });
        services.AddSingleton<IAuthorizationHandler, NorlerexHandler>();
        services.AddAuthorization(options => options.AddPolicy("SettingsPolicy", policy => policy.Requirements.Add(new NorlerexRequirement())));

        services.AddKendo();
        services.AddMvc(options =>
        {
            options.EnableEndpointRouting = false;
            // Select lists are not posted back, so a non-nullable list must not count as required.
            options.SuppressImplicitRequiredAttributeForNonNullableReferenceTypes = true;
            SetModelBindingMessages(options.ModelBindingMessageProvider);
            options.Filters.Add<ValidationOptionsFilter>();
            options.Filters.Add<HttpRedirector>();
            options.Filters.Add<LicenceFilter>();
            options.Filters.Add<DetectDemoVersionExpired>();
        }).AddJsonOptions(options =>
        {
            options.JsonSerializerOptions.PropertyNameCaseInsensitive = true;
            options.JsonSerializerOptions.PropertyNamingPolicy = null;
            options.JsonSerializerOptions.Converters.Add(new JsonStringEnumConverter());
        }).AddFluentValidation(fv => fv.RegisterValidatorsFromAssemblyContaining<Startup>());
        services.Configure<RazorViewEngineOptions>(options => options.ViewLocationExpanders.Add(new ViewLocationExpander()));
        services.Configure<FormOptions>(options => options.MultipartBodyLengthLimit = long.MaxValue);

        new IocBuilder().ConfigureServices(services);
    }

    public void Configure(IApplicationBuilder app, IServiceProvider serviceProvider)
    {
        app.UseResponseCompression();
        app.UseStatusCodePagesWithReExecute("/Error/StatusPage/Index", "?statusCode={0}");
        app.UseAuthentication();
        app.UseRequestLanguage();
        app.UseWideAreaNetworkAccess();
        var contentTypes = new FileExtensionContentTypeProvider();
        contentTypes.Mappings.Add(".yaml", "application/octet-stream");
        app.UseStaticFiles(new StaticFileOptions { ContentTypeProvider = contentTypes });
        app.UseWebSockets();
        app.UseMvc(routes => routes.MapRoute("default", "{area=Start}/{controller=Start}/{action=Index}/{id?}"));

        new StartupStepsExection(
            ActivatorUtilities.CreateInstance<SetTranslationServiceDependencies>(serviceProvider),
            new WarmupServicesStartupTask(),
            ActivatorUtilities.CreateInstance<StartupDataHubConfiguration>(serviceProvider)).Execute();
    }

    private static void SetModelBindingMessages(Microsoft.AspNetCore.Mvc.ModelBinding.Metadata.DefaultModelBindingMessageProvider messages)
    {
        var culture = CultureInfo.CurrentCulture;
        messages.SetMissingBindRequiredValueAccessor(field => string.Format(culture, LocalizedValidation.MissingBindRequiredValue(), field));
        messages.SetMissingKeyOrValueAccessor(LocalizedValidation.MissingKeyOrValue);
        messages.SetValueMustNotBeNullAccessor(field => string.Format(culture, LocalizedValidation.ValueMustNotBeNull(), field));
        messages.SetAttemptedValueIsInvalidAccessor((value, field) => string.Format(culture, LocalizedValidation.AttemptedValueIsInvalid(), value, field));
        messages.SetUnknownValueIsInvalidAccessor(field => string.Format(culture, LocalizedValidation.UnknownValueIsInvalid(), field));
        messages.SetValueIsInvalidAccessor(field => string.Format(culture, LocalizedValidation.ValueIsInvalid(), field));
        messages.SetValueMustBeANumberAccessor(field => string.Format(culture, LocalizedValidation.ValueMustBeANumber(), field));
        messages.SetMissingRequestBodyRequiredValueAccessor(LocalizedValidation.MissingRequestBodyRequiredValue);
        messages.SetNonPropertyAttemptedValueIsInvalidAccessor(value => string.Format(culture, LocalizedValidation.NonPropertyAttemptedValueIsInvalid(), value));
        messages.SetNonPropertyUnknownValueIsInvalidAccessor(LocalizedValidation.NonPropertyUnknownValueIsInvalid);
        messages.SetNonPropertyValueMustBeANumberAccessor(LocalizedValidation.NonPropertyValueMustBeANumber);
    }
}
