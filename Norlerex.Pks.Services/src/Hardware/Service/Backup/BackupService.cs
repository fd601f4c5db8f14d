/*
 * Lists the stored backups, asks for a new backup and sends restore requests, each as one gateway
 * call to a URI taken from the configuration service. The read gateway handles the GET for the
 * list, and the read-write gateway handles both POSTs. All three methods check Succeeded and throw
 * GatewayFailedException with the status code and the ErrorFailedDescription failure content when
 * the call fails. Otherwise the two query methods hand back the deserialized success content
 * unchanged. The service keeps no state of its own between calls.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Norlerex.Pks.Services.Hardware.Internal.Backup.Model;
using Norlerex.Pks.Services.Hardware.Service.Backup.Model;
using Norlerex.Pks.Services.Infrastructure.Configuration;
using Norlerex.Pks.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Pks.Services.Infrastructure.Exceptions;

namespace Norlerex.Pks.Services.Hardware.Service.Backup
{
    public class BackupService : IBackupService
    {
        private readonly IReadWriteApiGateway ReadWriteApiGateway;
        private readonly IReadableApiGateway ReadApiGateway;
        private readonly IConfigurationService ConfigurationService;

        public BackupService(IFileApiGateway fileApiGateway, IReadWriteApiGateway readWriteApiGateway,
            IReadableApiGateway readApiGateway, IConfigurationService configurationService)
        {
            ReadWriteApiGateway = readWriteApiGateway;
            ReadApiGateway = readApiGateway;
            ConfigurationService = configurationService;
        }

        public async Task<IEnumerable<BackupFile>> GetAllAvailableBackupFiles()
        {
            // The result is whatever enumerable the gateway deserialized, with no sorting or
            // filtering here.
            var result =
                await ReadApiGateway.GetAsync<IEnumerable<BackupFile>, ErrorFailedDescription>(
                    ConfigurationService.BackupAllAvailableFilesUri);
            if (!result.Succeeded)
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);

            return result.SuccessContent;
        }

        public async Task<BackupFile> GenerateBackupFile()
        {
            // The POST carries a null body, and its response is read as the BackupFile that
            // describes the newly made backup.
            var result =
                await ReadWriteApiGateway.PostAsync<BackupFile, ErrorFailedDescription>(ConfigurationService.BackupDownloadUri, null);


            if (!result.Succeeded)
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);

            return result.SuccessContent;
        }

        public async Task RestoreBackup(RestorePartsRequested restoreRequest)
        {
            // The request object is the POST body, and the success content is typed as
            // RestorePartsRequested but never read, so a successful call just returns.
            var result =
                await ReadWriteApiGateway.PostAsync<RestorePartsRequested, ErrorFailedDescription>(ConfigurationService.RestoreBackupUri, restoreRequest);

            if (!result.Succeeded)
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }
    }
}
