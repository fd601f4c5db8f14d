/*
 * Lists, reads, deletes and creates or updates barcode entries against one configured base URI.
 * The list and the save use the base URI itself. Single reads and deletes append "/" and the id to
 * it. Each call checks Succeeded and throws GatewayFailedException with the status code and the
 * ErrorFailedDescription content on failure. CreateOrUpdate is the only method that changes its
 * argument: it writes the int returned by the server into an entry that had no id yet.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Norlerex.Pks.Services.Hardware.Settings.Barcode.Model;
using Norlerex.Pks.Services.Infrastructure.Configuration;
using Norlerex.Pks.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Pks.Services.Infrastructure.Exceptions;


namespace Norlerex.Pks.Services.Hardware.Settings.Barcode
{
    public class BarCodeService : IBarCodeService
    {
        private readonly IReadableApiGateway Gateway;
        private readonly IReadWriteApiGateway WriteApiGateway;
        private readonly IConfigurationService ConfigurationService;

        public BarCodeService(IReadableApiGateway gateway, IReadWriteApiGateway writeApiGateway,
            IConfigurationService configurationService)
        {
            Gateway = gateway;
            WriteApiGateway = writeApiGateway;
            ConfigurationService = configurationService;
        }


        public async Task<IEnumerable<BarCodeEntry>> All()
        {
            var result = await Gateway.GetAsync<IEnumerable<BarCodeEntry>, ErrorFailedDescription>(ConfigurationService.BarcodeSettingsUri);

            if (!result.Succeeded)
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);

            return result.SuccessContent;
        }

        public async Task<BarCodeEntry> Get(string barcodeId)
        {
            // The URI is built from the string form of the base URI. For example, id "7" appends
            // "/7", and a null id leaves the URI ending in "/".
            var result =
                await Gateway.GetAsync<BarCodeEntry, ErrorFailedDescription>(
                    new Uri(ConfigurationService.BarcodeSettingsUri + "/" + barcodeId));

            if (!result.Succeeded)
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);

            return result.SuccessContent;
        }

        public async Task Delete(string barcodeId)
        {
            // The DELETE result is typed as string but only Succeeded is used.
            var result =
                await WriteApiGateway.DeleteAsync<string, ErrorFailedDescription>(
                    new Uri(ConfigurationService.BarcodeSettingsUri + "/" + barcodeId));

            if (!result.Succeeded)
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }

        public async Task CreateOrUpdate(BarCodeEntry barCodeEntry)
        {
            // New and existing entries are both POSTed to the base URI, and the success content is
            // read as an int.
            var result =
                await WriteApiGateway.PostAsync<int, ErrorFailedDescription>(ConfigurationService.BarcodeSettingsUri, barCodeEntry);

            if (!result.Succeeded)
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);

            // update id if new entry is added
            if (barCodeEntry.BarcodeId == null)
            {
                // If a new entry gets 12 back, its BarcodeId becomes 12, so a later CreateOrUpdate
                // on the same object sends that id. An entry that already had an id keeps it
                // whatever the server returns.
                barCodeEntry.BarcodeId = result.SuccessContent;
            }
        }
    }
}
