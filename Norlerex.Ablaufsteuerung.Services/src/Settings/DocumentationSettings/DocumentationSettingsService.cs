/*
 * Reads and writes the documentation settings, which cover printer and final-value configuration,
 * curve count and save modes, through the API gateways at the documentation URI from the
 * configuration service. Retrieval uses the read gateway, while saving uses the write gateway
 * either with a DocumentationModel or with a ready JSON string. Any unsuccessful gateway result is
 * rethrown as GatewayFailedException with its status code and failure content.
 */
using System;
using System.Threading.Tasks;
using Norlerex.Ablaufsteuerung.Services.Hardware.Settings.DocumentationSettings.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Configuration;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Exceptions;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.DocumentationSettings
{
    public sealed class DocumentationSettingsService :
        IDocumentationSettingsService
    {
        #region Constructors

        /// <summary>
        /// Stores the gateways and configuration service; nothing is called until a get or save
        /// method runs.
        /// </summary>
        public DocumentationSettingsService(
            IReadableApiGateway readGateway,
            IReadWriteApiGateway writeGateway,
            IConfigurationService configurationService)
        {
            ReadGateway = readGateway;
            WriteGateway = writeGateway;
            ConfigurationService = configurationService;
        }

        #endregion Constructors

        public async Task<DocumentationModel> GetDocumentationSetting()
        {
            // Returns the server's current documentation settings deserialized into
            // DocumentationModel.
            var result = await ReadGateway
                .GetAsync<DocumentationModel, ErrorFailedDescription>(ConfigurationService.DocumentationSettingsUri);

            if (result.Succeeded)
            {
                return result.SuccessContent;
            }

            throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }

        public async Task SaveDocumentationSetting(DocumentationModel documentationSetting)
        {
            // The model's JsonProperty names decide the field names in the posted body.
            var result = await WriteGateway
                .PostAsync<DocumentationModel, ErrorFailedDescription>(
                        ConfigurationService.DocumentationSettingsUri,
                        documentationSetting);

            if (!result.Succeeded)
            {
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
            }
        }

        public async Task SaveDocumentationSetting(string documentationSetting)
        {
            // The string bypasses DocumentationModel, so its field names must already match what
            // the server expects.
            var result = await WriteGateway
                .PostJsonStringAsync<DocumentationModel, ErrorFailedDescription>(
                        ConfigurationService.DocumentationSettingsUri,
                        documentationSetting);

            if (!result.Succeeded)
            {
                // A failed save of either overload surfaces the same exception type as a failed
                // read.
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
            }
        }

        #region Fields

        private readonly IReadableApiGateway ReadGateway;
        private readonly IReadWriteApiGateway WriteGateway;
        private readonly IConfigurationService ConfigurationService;

        #endregion Fields
    }
}
