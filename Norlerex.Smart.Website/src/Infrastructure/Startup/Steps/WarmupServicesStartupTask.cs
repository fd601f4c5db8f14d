/*
 * Fires one GET to the local login page eight seconds after startup and reads the body, without
 * waiting for it. Failures remain inside the unawaited task.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Norlerex.Smart.Website.Infrastructure.Startup.Steps;

public class WarmupServicesStartupTask : IStartupStep
{
    private const string AccountLogin = "http://localhost/Account/Login";

    public void Execute()
    {
        Task.Run(async () =>
        {
            await Task.Delay(8000);

            using (HttpClient client = new HttpClient())
            {
                var response = await client.GetAsync(new Uri(AccountLogin));
                await response.Content.ReadAsStringAsync();
            }
        });
    }
}
