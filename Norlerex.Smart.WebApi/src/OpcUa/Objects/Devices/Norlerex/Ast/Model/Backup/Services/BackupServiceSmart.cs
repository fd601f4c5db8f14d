/*
 * Asks the device for a backup and then downloads it. A POST to the configured backup URI returns
 * a BackupFile description, and the file's bytes are then fetched from the URL it contains. Any
 * failed gateway call ends in a GatewayFailedException carrying the status and failure content.
 */
using Norlerex.Ablaufsteuerung.Services.Hardware.Internal.Backup.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Configuration;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Exceptions;
using Norlerex.Core.Base.DataAccess.Network.Http;

namespace Norlerex.Smart.WebApi.OpcUa.Objects.Devices.Norlerex.Ast.Model.Backup.Services;

public class BackupServiceSmart
{
    private readonly IReadWriteApiGateway WriteGateway;
    private readonly IConfigurationService ConfigurationService;
    private readonly IHttpClient HttpClient;

    public BackupServiceSmart(IReadWriteApiGateway writeGateway, IConfigurationService configurationService,
        IHttpClient httpClient)
    {
        HttpClient = httpClient;
        WriteGateway = writeGateway;
        ConfigurationService = configurationService;
    }

    public async Task<byte[]> GenerateBackup()
    {
        // The POST has no body. A successful answer only says where the backup can be fetched, so
        // a second request is needed to get the bytes.
        var result = await WriteGateway.PostAsync<BackupFile, ErrorFailedDescription>(
            ConfigurationService.BackupDownloadUri, null);
        if (!result.Succeeded) throw new GatewayFailedException(result.StatusCode, result.FailureContent);

        return await HttpClient.GetByteArrayAsync(result.SuccessContent.Url);
    }
}
