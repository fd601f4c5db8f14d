/*
 * Starts the web API host, which runs as a Windows service unless a debugger is attached or
 * "--console" is passed. Main loads appsettings.json into a static AppSettingsConfiguration before
 * it builds the host, because Kestrel's endpoint callback later reads the listen address and ports
 * from it. Kestrel gets a plain HTTP listener and, when possible, an HTTPS listener whose
 * certificate comes from the stored security settings or from the bundled default file. Errors
 * while setting up HTTPS are caught and logged, so they do not stop startup.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using Norlerex.Smart.WebApi.Domain.Settings.Security.Storage;
using Norlerex.Smart.WebApi.Domain.SystemOverview.Messages.Storage;
using Norlerex.Smart.WebApi.Infrastructure.Configuration.AppSettings;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace Norlerex.Smart.WebApi
{
    public static class Program
    {
        private const string DefaultCertificateNamePath = "Resources/Certificates/HttpsServer.pfx";
        private const string CustomCertificateNamePath = "Resources/Certificates/CustomServer.pfx";
        private const string DefaultCertificateKey = "0000";

        private static AppSettingsConfiguration AppSettingsConfiguration;

        public static void Main(string[] args)
        {
            // The console flag is checked here and then removed from the arguments before they
            // reach the host builder.
            var runAsService = !System.Diagnostics.Debugger.IsAttached && !args.Contains("--console");
            // Force current working directory to be startup directory, so that appsettings aren't read from System32 by default
            if (runAsService)
            {
                // Besides appsettings.json, the relative certificate paths also resolve against
                // this directory, so it has to be set before anything reads a file.
                var pathToExe = System.Diagnostics.Process.GetCurrentProcess().MainModule!.FileName;
                var pathToContentRoot = Path.GetDirectoryName(pathToExe);
                Directory.SetCurrentDirectory(pathToContentRoot!);
            }

            var builder = new ConfigurationBuilder()
                .AddJsonFile("appsettings.json");

            var configuration = builder.Build();
            // Has to be assigned before the host is built, because ConfigureEndpoints reads this
            // static field.
            AppSettingsConfiguration = new AppSettingsConfiguration(configuration);

            var hostBuilder = CreateHostBuilder(args.Where(arg => arg != "--console").ToArray());
            if (runAsService)
            {
                hostBuilder.UseWindowsService();
            }

            var webHost = hostBuilder.Build();
            webHost.Run();
        }

        public static IHostBuilder CreateHostBuilder(string[] args) =>
            Host.CreateDefaultBuilder(args)
                .ConfigureWebHostDefaults(webBuilder =>
                {
                    webBuilder
                        .UseStartup<Startup>()
                        .ConfigureKestrel(ConfigureEndpoints)
                        .UseIISIntegration();
                })
            ;

        public static void ConfigureEndpoints(KestrelServerOptions options)
        {
            // Setting the limit to null removes Kestrel's cap on request body size.
            options.Limits.MaxRequestBodySize = null;

            options.Listen(AppSettingsConfiguration.ApiListenAddress, AppSettingsConfiguration.ApiHttpPort, listenOptions => { listenOptions.Protocols = HttpProtocols.Http1AndHttp2; });
            TrySetHttps(options);
        }

        private static void TrySetHttps(KestrelServerOptions options)
        {
            try
            {
                SecuritySettingsDb securitySettings;
                // A scope is created so the settings service can be resolved from the root
                // ApplicationServices provider and then disposed right after the read.
                using (var scope = options.ApplicationServices.CreateScope())
                {
                    var securitySettingsServiceDb = scope.ServiceProvider.GetRequiredService<ISecuritySettingsServiceDb>();
                    securitySettings = securitySettingsServiceDb.Get();
                }

                var fullPathToCertificateToUse = DefaultCertificateNamePath;
                var passwordToUse = DefaultCertificateKey;
                if (HasCustomCertificate(securitySettings))
                {
                    // The custom certificate is stored as Base64; it is decoded and written to
                    // CustomServer.pfx on every startup, replacing the previous file, and that
                    // path and the stored password replace the defaults.
                    fullPathToCertificateToUse = SaveCertificateInCertificateStorageAndGetFullPath(securitySettings);
                    passwordToUse = GetCertificatePassword(securitySettings);
                }

                options.Listen(AppSettingsConfiguration.ApiListenAddress, AppSettingsConfiguration.ApiHttpsPort, listenOptions =>
                {
                    listenOptions.Protocols = HttpProtocols.Http1AndHttp2;
                    listenOptions.UseHttps(fullPathToCertificateToUse, passwordToUse);
                });
            }
            catch (Exception ex)
            {
                // Any exception above, such as one from decoding the stored Base64 certificate,
                // leads to a second attempt with the bundled default certificate; if that also
                // fails, the error is only logged.
                TryToLog(ex, options);
                try
                {
                    options.Listen(AppSettingsConfiguration.ApiListenAddress, AppSettingsConfiguration.ApiHttpsPort, listenOptions =>
                    {
                        listenOptions.Protocols = HttpProtocols.Http1AndHttp2;
                        listenOptions.UseHttps(DefaultCertificateNamePath, DefaultCertificateKey);
                    });
                }
                catch (Exception defaultCertificateException)
                {
                    TryToLog(defaultCertificateException, options);
                }
            }
        }

        private static void TryToLog(Exception e, KestrelServerOptions options)
        {
            try
            {
                // The error goes to the console first, so it stays visible even if resolving or
                // writing to the message store fails afterward.
                Console.WriteLine(e);
                using (var scope = options.ApplicationServices.CreateScope())
                {
                    var systemMessageServiceDb = scope.ServiceProvider.GetRequiredService<ISystemMessageServiceDb>();
                    var possibleSystemMessageDb = PossibleSystemMessageDbCreater.ForDebug(e);
                    systemMessageServiceDb.Insert(possibleSystemMessageDb);
                }
            }
            catch
            {
                // This may happen if no system messages are used in the embedded resource and so on. No handling needed.
            }
        }

        private static bool HasCustomCertificate(Norlerex.Smart.Services.Hardware.Settings.SecuritySettings.Model.SecuritySettings securitySettings)
        {
            // A null or empty certificate string means no custom certificate, so the bundled
            // default is used.
            return !string.IsNullOrEmpty(securitySettings.HttpsCertificate);
        }

        private static string GetCertificatePassword(Norlerex.Smart.Services.Hardware.Settings.SecuritySettings.Model.SecuritySettings securitySettings)
        {
            return securitySettings.HttpsPassword;
        }

        private static string SaveCertificateInCertificateStorageAndGetFullPath(Norlerex.Smart.Services.Hardware.Settings.SecuritySettings.Model.SecuritySettings securitySettings)
        {
            // Invalid Base64 throws FormatException here, and TrySetHttps catches it and falls
            // back to the default certificate.
            var certificateAsBytes = Convert.FromBase64String(securitySettings.HttpsCertificate!);
            File.WriteAllBytes(CustomCertificateNamePath, certificateAsBytes);

            return CustomCertificateNamePath;
        }
    }
}
