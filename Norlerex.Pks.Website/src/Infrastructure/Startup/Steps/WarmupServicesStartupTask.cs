/*
 * Starts a background task that waits eight seconds, sends one GET to the local login page and
 * reads the body, discarding it; Execute returns immediately.
 */
namespace Norlerex.Pks.Website.Infrastructure.Startup.Steps;

using System;
using System.Net.Http;
using System.Threading.Tasks;

public class WarmupServicesStartupTask : IStartupStep
{
    private const string AccountLogin = "http://localhost/Account/Login";

    public void Execute()
    {
        Task.Run(async () =>
        {
            var clientInitialInterval = TimeSpan.FromSeconds(8);
            await Task.Delay(clientInitialInterval);

            using var client = new HttpClient();
            var result = await client.GetAsync(new Uri(AccountLogin));

            await result.Content.ReadAsStringAsync();
        });
    }
}
