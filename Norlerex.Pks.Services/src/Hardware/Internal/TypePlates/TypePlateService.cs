/*
 * Reads and replaces the device's type plate at one configured URL. Get reads a TypePlate through
 * the readable gateway and returns it. Update posts the given TypePlate through the read-write
 * gateway and returns nothing. Both raise a GatewayFailedException with the status and failure
 * content when the result is unsuccessful.
 */
using Norlerex.Pks.Services.Infrastructure.Configuration;
using Norlerex.Pks.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Pks.Services.Infrastructure.Exceptions;
using System;
using System.Threading.Tasks;

namespace Norlerex.Pks.Services.Hardware.Internal.TypePlates
{
    public class TypePlateService : ITypePlateService
    {
        private readonly IReadableApiGateway ReadableGateway;
        private readonly IReadWriteApiGateway ReadWriteGateway;
        private readonly IConfigurationService ConfigurationService;
        public TypePlateService(IReadableApiGateway readableGateway, IReadWriteApiGateway readWriteGateway,
            IConfigurationService configurationService)
        {
            ReadableGateway = readableGateway;
            ReadWriteGateway = readWriteGateway;
            ConfigurationService = configurationService;
        }
        public async Task<TypePlate> Get()
        {
            // The URL is used unchanged for both reading and writing, so Get and Update address
            // the same resource.
            ApiResult<TypePlate, ErrorFailedDescription> result = await ReadableGateway.GetAsync<TypePlate, ErrorFailedDescription>(ConfigurationService.TypePlateUrl);
            if (result.Succeeded)
                return result.SuccessContent;
            else
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }

        public async Task Update(TypePlate typePlate)
        {
            // Only the success flag of the reply is used; its content is dropped.
            ApiResult<Settings.GeneralSettings.Model.GeneralSetting, ErrorFailedDescription> result = await ReadWriteGateway.PostAsync<Settings.GeneralSettings.Model.GeneralSetting, ErrorFailedDescription>(ConfigurationService.TypePlateUrl, typePlate);
            if (!result.Succeeded)
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }
    }
}
