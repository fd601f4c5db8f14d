using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Hosting;

namespace Norlerex.Smart.Website;

public static class Program
{
    /// <summary>
    /// "--console" (the console start) is dropped; every other argument goes to the host, e.g.
    /// --urls or --Data:ApiBaseUrl.
    /// </summary>
    public static void Main(string[] args) => CreateHostBuilder(args.Where(arg => arg != "--console").ToArray()).Build().Run();

    public static IHostBuilder CreateHostBuilder(string[] args) =>
        Host.CreateDefaultBuilder(args).ConfigureWebHostDefaults(webBuilder => webBuilder.UseStartup<Startup>());
}
