using Norlerex.Smart.Services.Hardware.Service.Backup.Model;
using Norlerex.Smart.Services.Infrastructure.Configuration;
using Norlerex.Smart.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Smart.Services.Infrastructure.Exceptions;

namespace Norlerex.Smart.Services.Hardware.Service.Backup;

/// <summary>
/// Service responsible provide methods to generate backups and restore them.
/// </summary>
public class BackupService : IBackupService 
{
    private readonly IReadWriteApiGateway ReadWriteApiGateway;
    private readonly IReadableApiGateway ReadApiGateway;
    private readonly IConfigurationService ConfigurationService;

    /// <summary>
    /// The file gateway parameter is accepted but not stored; only the read and read-write gateways
    /// are used.
    /// </summary>
    public BackupService(IFileApiGateway fileApiGateway, IReadWriteApiGateway readWriteApiGateway, IReadableApiGateway readApiGateway,
        IConfigurationService configurationService) {

        ReadWriteApiGateway = readWriteApiGateway;
        ReadApiGateway = readApiGateway;
        ConfigurationService = configurationService;
    }

    /// <summary>
    /// Get all available backup files.
    /// </summary>
    /// <exception cref="GatewayFailedException">Gateway throws an exception if web api throws an error.</exception>
    public async Task<IEnumerable<BackupFile>> GetAllAvailableBackupFiles() {
        // Lists the backups the device already holds; the list comes from the API as it is, with
        // no sorting or filtering.
        var result = await ReadApiGateway.GetAsync<IEnumerable<BackupFile>, ErrorFailedDescription>(ConfigurationService.BackupAllAvailableFilesUri);

        if (!result.Succeeded) {
            throw new GatewayFailedException(result.StatusCode, result.FailureContent!);
        }

        return result.SuccessContent!;
    }

    /// <summary>
    /// Generate backup file.
    /// </summary>
    /// <exception cref="GatewayFailedException">Gateway throws an exception if web api throws an error.</exception>
    public async Task<BackupFile> GenerateBackupFile() {

        // A POST with a default (null) body tells the API to create a new backup; the response
        // describes the new file.
        var result = await ReadWriteApiGateway.PostAsync<BackupFile, ErrorFailedDescription>(ConfigurationService.BackupDownloadUri, default);

        if (!result.Succeeded) {
            throw new GatewayFailedException(result.StatusCode, result.FailureContent!);
        }

        return result.SuccessContent!;
    }

    /// <summary>
    /// Restore a backup.
    /// </summary>
    /// <exception cref="GatewayFailedException">Gateway throws an exception if web api throws an error.</exception>
    public async Task RestoreBackup(RestorePartsRequested restoreRequest) {
        // The whole restore request, file name and file content, goes to the API in a single post.
        var result = await ReadWriteApiGateway.PostAsync<RestorePartsRequested, ErrorFailedDescription>(ConfigurationService.RestoreBackupUri, restoreRequest);

        if (!result.Succeeded) {
            throw new GatewayFailedException(result.StatusCode, result.FailureContent!);
        }
    }
}
