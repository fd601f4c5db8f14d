/*
 * Finds the newest measurement file on the AST and downloads it. LoadMeasurements gets the
 * measurement list from the configured URI and throws a GatewayFailedException when that call
 * fails. GetLatestMeasurementFile then picks the entry with the greatest DateTime and downloads
 * its URL through the HTTP client.
 */
using Norlerex.Ablaufsteuerung.Services.Hardware.ProcessData.Measurements.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Configuration;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Exceptions;
using Norlerex.Core.Base.DataAccess.Network.Http;

namespace Norlerex.Smart.WebApi.OpcUa.Objects.Devices.Norlerex.Ast.Model.ProcessData.Measurements;

public class MeasurementServiceSmart
{
    private readonly IReadableApiGateway ReadableApiGateway;
    private readonly IConfigurationService ConfigurationService;
    private readonly IHttpClient HttpClient;

    public MeasurementServiceSmart(IReadableApiGateway readableGateway, IConfigurationService configurationService, IHttpClient httpClient)
    {
        HttpClient = httpClient;
        ReadableApiGateway = readableGateway;
        ConfigurationService = configurationService;
    }

    public async Task<byte[]> GetLatestMeasurementFile()
    {
        var measurements = await LoadMeasurements();
        // A null payload, a null list or an empty list all give null here, and that leads to the
        // FileNotFoundException below. When two entries share the greatest DateTime, MaxBy keeps
        // the first one.
        var lastMeasurementFile = measurements?.Measurements?.MaxBy(x => x.DateTime);

        if (lastMeasurementFile == null) throw new FileNotFoundException("No measurement files could be found on the selected AST.");
        
        return await HttpClient.GetByteArrayAsync(lastMeasurementFile.Url);
    }

    private async Task<MeasurementItem> LoadMeasurements()
    {
        var result = await ReadableApiGateway.GetAsync<MeasurementItem, ErrorFailedDescription>(ConfigurationService.MeasurementsUri);

        if (result.Succeeded) return result.SuccessContent;
        throw new GatewayFailedException(result.StatusCode, result.FailureContent);
    }
}
