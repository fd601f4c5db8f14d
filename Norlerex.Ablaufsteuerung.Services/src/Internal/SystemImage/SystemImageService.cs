/*
 * Creates and lists system image files on the device over the HTTP API. GenerateDownloadLink posts
 * the requested part flags to the configured download address and receives one file entry with its
 * URL. GetAllAvailableBackupFiles reads the list of existing backups. Both throw
 * GatewayFailedException when the call does not succeed; otherwise they return the received
 * content unchanged.
 */
using Norlerex.Ablaufsteuerung.Services.Hardware.Internal.SystemImage.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Configuration;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Exceptions;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Internal.SystemImage
{
    public sealed class SystemImageService : ISystemImageService
    {
        private readonly IReadWriteApiGateway ReadWriteApiGateway;
        private readonly IReadableApiGateway ReadableApiGateway;
        private readonly IConfigurationService ConfigurationService;

        public IFileApiGateway FileApiGateway { get; }

        public SystemImageService(IFileApiGateway fileApiGateway, IReadWriteApiGateway readWriteApiGateway, IReadableApiGateway readApiGateway, IConfigurationService configurationService)
        {
            ReadableApiGateway = readApiGateway;
            ReadWriteApiGateway = readWriteApiGateway;
            ConfigurationService = configurationService;
            FileApiGateway = fileApiGateway;
        }


        public async Task<SystemImageFile> GenerateDownloadLink(SystemImagePartsRequested systemImagePartsRequested)
        {
            // The returned entry's Url is where the generated image can be fetched; this method
            // does not download it.
            ApiResult<SystemImageFile, ErrorFailedDescription> apiResult = await ReadWriteApiGateway.PostAsync<SystemImageFile, ErrorFailedDescription>(ConfigurationService.SystemImageDownloadUri, systemImagePartsRequested);

            if (!apiResult.Succeeded)
            {
                throw new GatewayFailedException(apiResult.StatusCode, apiResult.FailureContent);
            }

            return apiResult.SuccessContent;
        }

        public async Task<IEnumerable<SystemImageFile>> GetAllAvailableBackupFiles()
        {
            // No filtering or sorting happens here; the entries come back as the gateway delivers
            // them.
            ApiResult<IEnumerable<SystemImageFile>, ErrorFailedDescription> apiResult = await ReadableApiGateway.GetAsync<IEnumerable<SystemImageFile>, ErrorFailedDescription>(ConfigurationService.SystemImageAllAvailableBackupFilesUri);

            if (!apiResult.Succeeded)
            {
                throw new GatewayFailedException(apiResult.StatusCode, apiResult.FailureContent);
            }

            return apiResult.SuccessContent;
        }
    }
}
