/*
 * Lists, creates and restores backups through API gateways at configured URIs. Listing uses the
 * read-only gateway, while generating a backup and restoring one both post through the read-write
 * gateway. Each method throws GatewayFailedException with the response's status code and failure
 * content when the gateway reports failure.
 */
using Norlerex.Ablaufsteuerung.Services.Hardware.Internal.Backup.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Configuration;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Exceptions;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Internal.Backup
{
    public class BackupService : IBackupService
    {
        private readonly IReadWriteApiGateway ReadWriteApiGateway;
        private readonly IReadableApiGateway ReadApiGateway;
        private readonly IConfigurationService ConfigurationService;

        public BackupService(
            IFileApiGateway fileApiGateway,
            IReadWriteApiGateway readWriteApiGateway,
            IReadableApiGateway readApiGateway,
            IConfigurationService configurationService)
        {
            ReadWriteApiGateway = readWriteApiGateway;
            ReadApiGateway = readApiGateway;
            ConfigurationService = configurationService;
        }

        public async Task<IEnumerable<BackupFile>> GetAllAvailableBackupFiles()
        {
            // The result is whatever enumerable the gateway deserialized, passed through
            // unchanged.
            var response = await ReadApiGateway.GetAsync<IEnumerable<BackupFile>, ErrorFailedDescription>(ConfigurationService.BackupAllAvailableFilesUri);
            if (!response.Succeeded)
            {
                throw new GatewayFailedException(response.StatusCode, response.FailureContent);
            }

            return response.SuccessContent;
        }

        public async Task<BackupFile> GenerateBackupFile()
        {
            // Posts with a null body to the download URI, and the new backup's metadata comes back
            // as the response content.
            var response = await ReadWriteApiGateway
                .PostAsync<BackupFile,
                       ErrorFailedDescription>(ConfigurationService.BackupDownloadUri, null);

            if (!response.Succeeded)
            {
                throw new GatewayFailedException(response.StatusCode, response.FailureContent);
            }

            return response.SuccessContent;
        }


        /// <summary>
        /// The restore request selects the parts to restore and carries the backup file's name and
        /// contents as a string; only the success flag of the response is checked and nothing is
        /// returned.
        /// </summary>
        public async Task RestoreBackup(RestorePartsRequested restoreRequest)
        {
            var response = await ReadWriteApiGateway.PostAsync<RestorePartsRequested, ErrorFailedDescription>(ConfigurationService.RestoreBackupUri, restoreRequest);

            if (!response.Succeeded)
            {
                throw new GatewayFailedException(response.StatusCode, response.FailureContent);
            }
        }
    }
}
