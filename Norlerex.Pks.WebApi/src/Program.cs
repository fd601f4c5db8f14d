using System;
using System.IO;
using System.Linq;
using System.Net;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Infrastructure.Gpio;
using Norlerex.Pks.WebApi.Infrastructure.Startup.Steps;

namespace Norlerex.Pks.WebApi
{
    /// <summary>
    /// Entry point: the generic host with <see cref="Startup"/>, HTTP on Data:ApiListenAddress and
    /// Data:ApiHttpPort (8081, the port the PKS website and the Smart WebApi call). A Linux machine
    /// without the device's GPIO chip is not the device: it gets the product's own virtual GPIO lines,
    /// and the step that tunes the device's kernel (/proc/sys) is left out.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args) => CreateHostBuilder(args).Build().Run();

        public static IHostBuilder CreateHostBuilder(string[] args) =>
            Host.CreateDefaultBuilder(args)
                .UseContentRoot(AppContext.BaseDirectory)
                .ConfigureWebHostDefaults(webBuilder => webBuilder
                    .UseStartup<Startup>()
                    .ConfigureKestrel((context, options) =>
                    {
                        // Backups and software updates are uploaded whole.
                        options.Limits.MaxRequestBodySize = null;
                        options.Listen(IPAddress.Parse(context.Configuration["Data:ApiListenAddress"] ?? "127.0.0.1"),
                            context.Configuration.GetValue("Data:ApiHttpPort", 8081));
                    }))
                .ConfigureServices(services =>
                {
                    if (OperatingSystem.IsWindows() || File.Exists("/dev/gpiochip0")) return;
                    services.AddSingleton<IGpioController, VirtualGpioController>();
                    services.Remove(services.Single(s => s.ImplementationType == typeof(SetTcpRetriesFileToSpecificValue)));
                });
    }
}
