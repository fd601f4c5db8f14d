/*
 * Reads, deletes and downloads final values through two gateways: reads go through the read-only
 * gateway and deletion goes through the read-write one. GetFinalValues and DeleteAllFinalValues
 * share one configured URI, while DownloadFinalValue builds a per-file URI from the file id. Each
 * method throws a GatewayFailedException with the status code and failure content when the call
 * does not succeed, so callers get either a result or an exception.
 */
using System.Threading.Tasks;
using Norlerex.Pks.Services.Hardware.ProcessData.FinalValues.Model;
using Norlerex.Pks.Services.Infrastructure.Configuration;
using Norlerex.Pks.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Pks.Services.Infrastructure.Exceptions;

namespace Norlerex.Pks.Services.Hardware.ProcessData.FinalValues
{
    public sealed class FinalValuesService : IFinalValuesService
    {
        private readonly IReadableApiGateway ReadableApiGateway;
        private readonly IReadWriteApiGateway WriteApiGateway;
        private readonly IConfigurationService ConfigurationService;

        public FinalValuesService(IReadableApiGateway readableGateway, IReadWriteApiGateway writeApiGateway, IConfigurationService configurationService)
        {
            ReadableApiGateway = readableGateway;
            WriteApiGateway = writeApiGateway;
            ConfigurationService = configurationService;
        }

        public async Task<FinalValuesModel> GetFinalValues()
        {
            var result = await ReadableApiGateway.GetAsync<FinalValuesModel, ErrorFailedDescription>(ConfigurationService.FinalValuesUri);
            if (result.Succeeded)
            {
                // Returns a new model holding the two response fields; the list and the URI are
                // the same references as in the deserialized response, not copies.
                return new FinalValuesModel()
                {
                    AllFinalValues = result.SuccessContent.AllFinalValues,
                    FinalValues = result.SuccessContent.FinalValues
                };
            }
            throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }

        public async Task DeleteAllFinalValues()
        {
            var result = await WriteApiGateway.DeleteAsync<string, ErrorFailedDescription>(ConfigurationService.FinalValuesUri);
            if (!result.Succeeded) throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }
        
        /// <summary>
        /// Returns the raw response body as a string for the file with the given id.
        /// </summary>
        public async Task<string> DownloadFinalValue(int fileId)
        {
            var result = await ReadableApiGateway.GetAsync<string, ErrorFailedDescription>(ConfigurationService.DownloadFinalFileUri(fileId));
            if (result.Succeeded)
                return result.SuccessContent;
            throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }
    }
}
