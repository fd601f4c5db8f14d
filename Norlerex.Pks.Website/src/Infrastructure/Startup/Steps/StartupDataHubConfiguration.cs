/*
 * Starts the data hub connection on a thread-pool task so startup does not wait for it to finish.
 */
namespace Norlerex.Pks.Website.Infrastructure.Startup.Steps;

using System;
using System.Threading.Tasks;
using Norlerex.Pks.Website.Infrastructure.Hub;

public sealed class StartupDataHubConfiguration : IStartupStep
{
    private readonly IDataHubConnector DataHubConnector;

    public StartupDataHubConfiguration(IDataHubConnector dataHubConnector)
    {
        DataHubConnector = dataHubConnector;
    }

    public void Execute()
    {
        try
        {
            Task.Run(() => { DataHubConnector.Connect(); });
        }
        catch (Exception e)
        {
            // Writes the exception text to the console and lets startup continue.
            Console.WriteLine("Unable to start signalr hub: " + e);
        }
    }
}
