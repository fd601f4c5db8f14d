/*
 * Configures the ASP.NET Core host in two phases. ConfigureServices registers cookie
 * authentication, an authorization policy and CORS, then Kendo, MVC, and the container setup from
 * IocBuilder. Configure builds the middleware pipeline and then runs the startup steps, which get
 * the service collection through a singleton registered at the end of ConfigureServices. A single
 * Stopwatch field spans both phases and writes each step's duration to the console.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Pks.Services.Infrastructure.JsonConverters;
using Norlerex.Pks.Services.Websocket;
using Norlerex.Pks.Website.Infrastructure.Authorization.PageAuthorization.Middleware;
using Norlerex.Pks.Website.Infrastructure.CompositionRoot;
using Norlerex.Pks.Website.Infrastructure.Hub;
using Norlerex.Pks.Website.Infrastructure.Internationalisation;
using Norlerex.Pks.Website.Infrastructure.Internationalisation.ActionFilters;
using Norlerex.Pks.Website.Infrastructure.Middleware;
using Norlerex.Pks.Website.Infrastructure.Mvc;
using Norlerex.Pks.Website.Infrastructure.Startup;
using FluentValidation.AspNetCore;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Razor;
using Microsoft.AspNetCore.StaticFiles;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Net.Http.Headers;
using MessagePack;
using MessagePack.Resolvers;

namespace Norlerex.Pks.Website
{
	public class Startup
	{
		/// <summary>
		/// Entries carry no leading dot, because GetExtension returns only the text after the last
		/// dot; matching ignores case, so "PNG" is cached too.
		/// </summary>
		private static readonly HashSet<string> FilesThatShouldBeCashed = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "css", "ttf", "gif", "png", "jpg", "woff2", "ico", "cur", "js" };
		public IConfiguration Configuration { get; }
		/// <summary>
		/// Shared by both phases; StopWatch restarts it after each message, so every printed time
		/// covers only the step since the previous checkpoint.
		/// </summary>
		private readonly Stopwatch Stopwatch = new Stopwatch();

		public Startup(IConfiguration configuration)
		{
			Configuration = configuration;
		}

		public void ConfigureServices(IServiceCollection services)
		{
			// Sets process-wide MessagePack defaults; the contractless resolver lets types
			// serialize without MessagePack attributes.
			MessagePackSerializer.DefaultOptions = MessagePackSerializerOptions.Standard
			   .WithResolver(ContractlessStandardResolver.Instance);

			Stopwatch.Reset();
			Stopwatch.Start();

			AddAuthentication(services);
			StopWatch("Authentication");
			AddAuthorization(services);
			StopWatch("Authorization");
			RegisterDependencies(services);
			StopWatch("Dependencies");
			services.AddKendo();
			StopWatch("Kendo");
			AddMvc(services);
			StopWatch("MVC");
			// Runs after the framework registrations above; registering the collection itself lets
			// StartServices resolve IServiceCollection later.
			new IocBuilder().ConfigureServices(services);
			services.AddSingleton<IServiceCollection>(services);
			StopWatch("IOC");
		}

		/// <summary>
		/// For example, StopWatch("MVC") prints "Loaded MVC in 12.5 milliseconds" and then starts
		/// timing the next step from zero.
		/// </summary>
		private void StopWatch(string message)
		{
			Stopwatch.Stop();
			Console.WriteLine($"Loaded {message} in {Stopwatch.Elapsed.TotalMilliseconds} milliseconds");
			Stopwatch.Reset();
			Stopwatch.Start();
		}

		public void Configure(IApplicationBuilder app, IWebHostEnvironment env, IServiceProvider serviceProvider)
		{
			// The stopwatch is still running from ConfigureServices, so it is restarted to time
			// only MVC configuration.
			Stopwatch.Restart();
			ConfigureMvc(app, env);
			StopWatch("Configure MVC");
			StartServices(serviceProvider);
			StopWatch("Configure Services");
			app.UseWebSockets();
			app.UseResponseCompression();
		}

		private static void ConfigureMvc(IApplicationBuilder app, IWebHostEnvironment env)
		{
			app.UseResponseCompression();
			app.UseCors("MyPolicy");
			// Authentication and the language and network-access middleware come before static
			// files and MVC, so those later stages see their results.
			app.UseAuthentication();
			app.UseRequestLanguage();
			app.UseWideAreaNetworkAccess();

			if (env.IsDevelopment())
			{
				app.UseDeveloperExceptionPage();
			}

			var provider = SupportYamlFiles();

			// Registered ahead of MVC, so a request matching a file is answered here and never
			// reaches a controller.
			app.UseStaticFiles(new StaticFileOptions
			{
				OnPrepareResponse = EnableCachingForCssJsAndImages,
				ContentTypeProvider = provider,
			});

			app.UseMvc(routes =>
			{
				// With every segment defaulted, "/" resolves to area Start, StartController,
				// action Index.
				routes.MapRoute(
					"default",
					"{area=Start}/{controller=Start}/{action=Index}/{id?}");
			});
		}

		private static FileExtensionContentTypeProvider SupportYamlFiles()
		{
			FileExtensionContentTypeProvider provider = new FileExtensionContentTypeProvider();
			// Without this mapping the provider does not know .yaml, and the static file
			// middleware refuses to serve unknown types by default.
			provider.Mappings.Add(".yaml", "application/octet-stream");
			return provider;
		}

		private static void StartServices(IServiceProvider serviceProvider)
		{
			// GetService returns null for anything not registered, and such nulls are handed to
			// the factory unchanged.
			var securityPermissionProvider = serviceProvider.GetService<ISecurityPermissionProvider>();
			var translationService = serviceProvider.GetService<ITranslationService>();
			var generalSettingsProvider = serviceProvider.GetService<IGeneralSettingsProvider>();
			var webSocketClient = serviceProvider.GetService<AstWebSocketClient>();
			var serviceCollection = serviceProvider.GetService<IServiceCollection>();

			var startupExecution = StartupStepsFactory.Create(translationService, securityPermissionProvider, generalSettingsProvider, webSocketClient, serviceCollection, serviceProvider);
			startupExecution.Execute();
		}

		private static void EnableCachingForCssJsAndImages(StaticFileResponseContext context)
		{
			string path = context.File.PhysicalPath;
			var extension = GetExtension(path);

			if (FilesThatShouldBeCashed.Contains(extension))
			{
				// Seven days is 604800 seconds, so the header becomes "public, max-age=604800";
				// invariant culture with format "0" keeps out decimals and group separators.
				var cacheTime = new TimeSpan(days: 7, 0 , 0, 0);
				context.Context.Response.Headers[HeaderNames.CacheControl] = "public, max-age=" + cacheTime.TotalSeconds.ToString("0", System.Globalization.CultureInfo.InvariantCulture);
			}
			else
			{
				// Any other file, including one with no physical path, is marked uncacheable.
				context.Context.Response.Headers[HeaderNames.CacheControl] = "no-cache, no-store";
				context.Context.Response.Headers[HeaderNames.Expires] = "-1";
			}
		}

		private static string GetExtension(string path)
		{
			if (string.IsNullOrEmpty(path))
				return string.Empty;

			// For "wwwroot/css/site.min.css" the last part is "css"; a path with no dot returns
			// the whole path, which matches nothing in the set.
			var parts = path.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
			return parts[parts.Length - 1];
		}

		private static void AddAuthentication(IServiceCollection services)
		{
			var loginPath = new PathString($"/Account/Login/");
			// The scheme name doubles as the default scheme; login, access-denied and logout all
			// send the user to the same login page.
			services.AddAuthentication("NorlerexSecurityScheme")
				.AddCookie("NorlerexSecurityScheme", options =>
				{
					options.AccessDeniedPath = loginPath;
					options.LoginPath = loginPath;
					options.LogoutPath = loginPath;
				});
		}

		private static void AddAuthorization(IServiceCollection services)
		{
			// The handler is a singleton that evaluates NorlerexRequirement, the only requirement
			// of "SettingsPolicy".
			services.AddSingleton<Microsoft.AspNetCore.Authorization.IAuthorizationHandler, NorlerexHandler>();

			services.Configure<global::Microsoft.AspNetCore.Authorization.AuthorizationOptions>(
				options => options.AddPolicy("SettingsPolicy",
					policy => policy.Requirements.Add(new NorlerexRequirement())));

			// The policy name must match the UseCors("MyPolicy") call in ConfigureMvc; it allows
			// any origin, method and header.
			services.AddCors(o => o.AddPolicy("MyPolicy", builder =>
			{
				builder.AllowAnyOrigin()
					   .AllowAnyMethod()
					   .AllowAnyHeader();
			}));
		}

		private static void RegisterDependencies(IServiceCollection services)
		{
			services.AddSingleton<IHttpContextAccessor, HttpContextAccessor>();
		}

		private static void AddMvc(IServiceCollection services)
		{
			var mvcBuilder = services.AddMvc(options =>
			{
				AddMessageProvider(options);
				// Filters added here apply to every MVC action.
				options.Filters.Add<ValidationOptionsFilter>();
				options.Filters.Add<LicenceFilter>();

			}).AddJsonOptions(AddJsonOptions);

			mvcBuilder.SetCompatibilityVersion(CompatibilityVersion.Version_3_0);

			mvcBuilder.AddFluentValidation(fv => fv.RegisterValidatorsFromAssemblyContaining<Startup>());

			services.Configure<RazorViewEngineOptions>(options =>
			{
				// Clearing the defaults leaves ViewLocationExpander as the only expander that
				// shapes where views are looked up.
				options.ViewLocationExpanders.Clear();
				options.ViewLocationExpanders.Add(new ViewLocationExpander());
			});
			services.Configure<FormOptions>(options => options.MultipartBodyLengthLimit = long.MaxValue);
			services.AddResponseCompression();
		}

		private static void AddMessageProvider(MvcOptions options)
		{
			// UseMvc with MapRoute only works while endpoint routing is turned off.
			options.EnableEndpointRouting = false;
			var messageProvider = options.ModelBindingMessageProvider;
			// The culture is captured once, when this options callback runs, so every message
			// below is formatted with it and not with the request's culture.
			var culture = CultureInfo.CurrentCulture;
			messageProvider.SetMissingBindRequiredValueAccessor(fieldName => string.Format(culture, LocalizedValidation.MissingBindRequiredValue(), fieldName));
			messageProvider.SetMissingKeyOrValueAccessor(LocalizedValidation.MissingKeyOrValue);
			messageProvider.SetValueMustNotBeNullAccessor(fieldName => string.Format(culture, LocalizedValidation.ValueMustNotBeNull(), fieldName));
			messageProvider.SetAttemptedValueIsInvalidAccessor((attemptedValue, fieldName) => string.Format(culture, LocalizedValidation.AttemptedValueIsInvalid(), attemptedValue, fieldName));
			messageProvider.SetUnknownValueIsInvalidAccessor(fieldName => string.Format(culture, LocalizedValidation.UnknownValueIsInvalid(), fieldName));
			messageProvider.SetValueIsInvalidAccessor(fieldName => string.Format(culture, LocalizedValidation.ValueIsInvalid(), fieldName));
			messageProvider.SetValueMustBeANumberAccessor(fieldName => string.Format(culture, LocalizedValidation.ValueMustBeANumber(), fieldName));
			messageProvider.SetMissingRequestBodyRequiredValueAccessor(LocalizedValidation.MissingRequestBodyRequiredValue);
			messageProvider.SetNonPropertyAttemptedValueIsInvalidAccessor(fieldName => string.Format(culture, LocalizedValidation.NonPropertyAttemptedValueIsInvalid(), fieldName));
			messageProvider.SetNonPropertyUnknownValueIsInvalidAccessor(LocalizedValidation.NonPropertyUnknownValueIsInvalid);
			messageProvider.SetNonPropertyValueMustBeANumberAccessor(LocalizedValidation.NonPropertyValueMustBeANumber);
		}

		private static void AddJsonOptions(JsonOptions options)
		{
			// Property names are matched without regard to case when reading, and null properties
			// are left out when writing.
			options.JsonSerializerOptions.PropertyNameCaseInsensitive = true;
			options.JsonSerializerOptions.IgnoreNullValues = true;
			// A null policy keeps the C# property names as written instead of converting them to
			// camelCase.
			options.JsonSerializerOptions.PropertyNamingPolicy = null;

			options.JsonSerializerOptions.Converters.Add(new NetworkSettingJsonConverter());
			// Enums are read and written as their names rather than as numbers.
			options.JsonSerializerOptions.Converters.Add(new JsonStringEnumConverter());
		}
	}
}
