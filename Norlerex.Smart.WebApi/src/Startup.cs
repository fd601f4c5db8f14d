/*
 * Configures services and the request pipeline for the web API host that Program builds.
 * ConfigureServices runs the ordered service registrations, then adds MVC with validation, JSON
 * and error-response settings, CORS, a default authorization policy bound to the custom
 * authentication scheme, and response compression. Configure then adds the middleware in order. A
 * shared Stopwatch times each phase and prints the elapsed milliseconds to the console.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Text.Json.Serialization;
using Alphacloud.MessagePack.AspNetCore.Formatters;
using Norlerex.Mvc.Core.Startup.ServiceRegistration;
using Norlerex.Smart.Services.Infrastructure.Exceptions;
using Norlerex.Smart.WebApi.Infrastructure.Authentication;
using Norlerex.Smart.WebApi.Infrastructure.Middleware;
using Norlerex.Smart.WebApi.Infrastructure.Startup.Registrations;
using FluentValidation.AspNetCore;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using IServiceProvider = System.IServiceProvider;

namespace Norlerex.Smart.WebApi
{
    public class Startup
    {
        public const string AuthenticationScheme = "WebApiAuthentication";
        private readonly Stopwatch Stopwatch = new Stopwatch();
        
        public void Configure(IApplicationBuilder app, IWebHostEnvironment env, IServiceProvider serviceProvider)
        {
            Stopwatch.Start();

            app.UseStaticFiles();
            app.UseWebSockets();
            app.UseResponseCompression();
            // Middleware runs in the order it is added, so static files are served before
            // WideAreaNetworkAccessMiddleware, and that middleware runs before CORS and MVC.
            app.UseMiddleware<WideAreaNetworkAccessMiddleware>();

            app.UseCors(x => x
                .AllowAnyOrigin()
                .AllowAnyMethod()
                .AllowAnyHeader());

            app.UseMvc(routes =>
            {
                // For example, /api/v1.0/Users/Get/5 maps to the Get action of UsersController
                // with userId 5; a missing controller or action defaults to Home and Index.
                routes.MapRoute(
                    "default",
                    "/api/v1.0/{controller=Home}/{action=Index}/{userId?}");
            });

            StopWatch("Configure done");
        }

        /// <summary>
        /// Stopping, printing, resetting and restarting the timer means each message measures only
        /// the phase since the previous message.
        /// </summary>
        private void StopWatch(string message)
        {
            Stopwatch.Stop();
            Console.WriteLine($"Loaded {message} in {Stopwatch.Elapsed.TotalMilliseconds} milliseconds");
            Stopwatch.Reset();
            Stopwatch.Start();
        }

        public void ConfigureServices(IServiceCollection services)
        {
            Stopwatch.Start();

            // Registrations are sorted by ascending StepNumber before they run.
            var newRegistration = AllRegistrations.RegistrationsWithoutReflectionAsBeagleBoneIsNotHighPerformanceGpu.OrderBy(x => x.StepNumber);
            ServiceRegistrationExecution execution = new ServiceRegistrationExecution(newRegistration, services);
            execution.Execute();

            LoadPipeLine(services);
            services.AddMessagePack();

            StopWatch("ConfigureServices done");
        }

        protected virtual void LoadPipeLine(IServiceCollection serviceCollection)
        {
            serviceCollection
                .AddMvc(options =>
                {
                    options.Conventions.Add(new AddAuthorizeFiltersControllerConvention());
                    // UseMvc with conventional routes in Configure works only when endpoint
                    // routing is turned off here.
                    options.EnableEndpointRouting = false;
                })
                .AddFluentValidation(fv => fv.RegisterValidatorsFromAssemblyContaining<Startup>())
                .AddJsonOptions(AddJsonOptions)
                .ConfigureApiBehaviorOptions(options =>
                {
                    // Replaces the default validation response: every model-state error message is
                    // collected into an ErrorFailedDescription and returned as 400 Bad Request.
                    options.InvalidModelStateResponseFactory = c =>
                    {
                        var errorFailedDescription = new ErrorFailedDescription();
                        foreach (var error in c.ModelState.Values.SelectMany(state => state.Errors))
                        {
                            errorFailedDescription.Errors.Add(new ErrorFailedDescription.ErrorFailedEntry {Description = error.ErrorMessage});
                        }

                        return new BadRequestObjectResult(errorFailedDescription);
                    };
                });

            serviceCollection.AddCors();
            serviceCollection.AddAuthorization(options =>
            {
                // Authorization that names no policy uses this one, which requires an
                // authenticated user through WebApiAuthenticationHandler.
                options.DefaultPolicy =
                    new Microsoft.AspNetCore.Authorization.AuthorizationPolicyBuilder()
                        .AddAuthenticationSchemes(AuthenticationScheme)
                        .RequireAuthenticatedUser()
                        .Build();
            });

            serviceCollection.AddAuthentication(AuthenticationScheme)
                .AddScheme<Microsoft.AspNetCore.Authentication.AuthenticationSchemeOptions, WebApiAuthenticationHandler>(AuthenticationScheme, null);

            serviceCollection.AddResponseCompression();
        }


        private static void AddJsonOptions(JsonOptions options)
        {
            // Null-valued and read-only properties are left out of serialized output, and incoming
            // property names match regardless of case. The null naming policy keeps C# property
            // names as written, and enums are written as their names instead of numbers.
            options.JsonSerializerOptions.IgnoreNullValues = true;
            options.JsonSerializerOptions.IgnoreReadOnlyProperties = true;
            options.JsonSerializerOptions.PropertyNameCaseInsensitive = true;
            options.JsonSerializerOptions.PropertyNamingPolicy = null;
            options.JsonSerializerOptions.Converters.Add(new JsonStringEnumConverter());
        }
    }
}
