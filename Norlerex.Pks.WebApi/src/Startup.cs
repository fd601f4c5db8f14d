using System.Linq;
using System.Text.Json.Serialization;
using Alphacloud.MessagePack.AspNetCore.Formatters;
using FluentValidation.AspNetCore;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Norlerex.Mvc.Core.Startup.ServiceRegistration;
using Norlerex.Pks.Services.Infrastructure.Exceptions;
using Norlerex.Pks.WebApi.Infrastructure.Authentication;
using Norlerex.Pks.WebApi.Infrastructure.Middleware;
using Norlerex.Pks.WebApi.Infrastructure.Startup.Registrations;

namespace Norlerex.Pks.WebApi
{
    /// <summary>
    /// Runs the registrations in StepNumber order (their hosted service runs the startup steps) and
    /// builds the MVC pipeline: conventional route under /api/v1.0, the "WebApiAuthentication"
    /// scheme, FluentValidation, JSON and MessagePack.
    /// </summary>
    public class Startup
    {
        public const string AuthenticationScheme = "WebApiAuthentication";

        public void ConfigureServices(IServiceCollection services)
        {
            new ServiceRegistrationExecution(AllRegistrations.RegistrationsWithoutReflectionAsBeagleBoneIsNotHighPerformanceGpu.OrderBy(x => x.StepNumber), services).Execute();

            services.AddHttpContextAccessor();
            services.AddMvc(options =>
                {
                    options.Conventions.Add(new AddAuthorizeFiltersControllerConvention());
                    options.EnableEndpointRouting = false;
                })
                .AddFluentValidation(fv => fv.RegisterValidatorsFromAssemblyContaining<Startup>())
                .AddJsonOptions(options =>
                {
                    options.JsonSerializerOptions.PropertyNamingPolicy = null;
                    options.JsonSerializerOptions.PropertyNameCaseInsensitive = true;
                    options.JsonSerializerOptions.Converters.Add(new JsonStringEnumConverter());
                })
                .ConfigureApiBehaviorOptions(options => options.InvalidModelStateResponseFactory = context =>
                {
                    var description = new ErrorFailedDescription();
                    foreach (var error in context.ModelState.Values.SelectMany(state => state.Errors))
                        description.Errors.Add(new ErrorFailedDescription.ErrorFailedEntry { Description = error.ErrorMessage });
                    return new BadRequestObjectResult(description);
                });

            services.AddCors();
            services.AddAuthorization(options => options.DefaultPolicy =
                new AuthorizationPolicyBuilder().AddAuthenticationSchemes(AuthenticationScheme).RequireAuthenticatedUser().Build());
            services.AddAuthentication(AuthenticationScheme)
                .AddScheme<AuthenticationSchemeOptions, WebApiAuthenticationHandler>(AuthenticationScheme, null);
            services.AddResponseCompression();
            services.AddMessagePack();
        }

        public void Configure(IApplicationBuilder app)
        {
            app.UseStaticFiles();
            app.UseWebSockets();
            app.UseResponseCompression();
            app.UseMiddleware<WideAreaNetworkAccessMiddleware>();
            app.UseCors(x => x.AllowAnyOrigin().AllowAnyMethod().AllowAnyHeader());
            app.UseMvc(routes => routes.MapRoute("default", "/api/v1.0/{controller=Home}/{action=Index}/{userId?}"));
        }
    }
}
