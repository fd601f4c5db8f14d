/*
 * Scheduled step that stops the OPC UA server through the connection handler when the demo licence
 * is neither a licensed runtime version nor still valid. It runs on the runner's first pass, and
 * afterwards when at least fifteen minutes separate the current time from the previous pass.
 */
namespace Norlerex.Smart.WebApi.Infrastructure.Cronologic.Cronjobs;

using System;
using System.Threading.Tasks;
using Norlerex.Smart.WebApi.Domain.Internal.Demo.Storage;

using Norlerex.Smart.WebApi.OpcUa.ConnectionHandler;

public class VerifyLicenceAndStopServerIfNecessary : IChronologicStep
{
    private readonly IDemoLicenceStorage DemoLicenceService;
    private readonly IOpcUaConnectionHandler OpcUaConnectionHandler;

    public VerifyLicenceAndStopServerIfNecessary(IDemoLicenceStorage demoLicenceService, IOpcUaConnectionHandler opcUaConnectionHandler)
    {
        DemoLicenceService = demoLicenceService;
        OpcUaConnectionHandler = opcUaConnectionHandler;
    }
    public async Task Execute()
    {
        var licences = await DemoLicenceService.Get();

        if (licences.IsRuntimeVersionLicenced)
            return;

        // A licensed runtime version has already returned, so validity is checked only for demo
        // licences, and a valid one keeps the server running.
        if (licences.IsValid)
            return;

        NowLicenceIsNotPresentStopServer();
    }

    private void NowLicenceIsNotPresentStopServer()
    {
        OpcUaConnectionHandler.StopServer();
    }

    public Task<bool> ShouldExecute(DateTime? lastExecution, DateTime currentDateTime)
    {
        if (!lastExecution.HasValue)
            return Task.FromResult(true);

        if (currentDateTime - lastExecution.Value >= TimeSpan.FromMinutes(15))
            return Task.FromResult(true);

        return Task.FromResult(false);
    }
}
