/*
 * Starts the data hub connection on a thread-pool task without waiting. Exceptions raised by
 * Connect stay inside that task, so the catch only covers failure to schedule it.
 */
using Norlerex.Smart.Website.Infrastructure.Hub;
using System;
using System.Threading.Tasks;

namespace Norlerex.Smart.Website.Infrastructure.Startup.Steps;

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
            Console.WriteLine("Unable to start signalr hub: " + e);
        }
    }
}
