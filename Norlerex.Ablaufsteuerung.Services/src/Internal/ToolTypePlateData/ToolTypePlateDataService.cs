/*
 * Reads the tool type plate data from the configured URI through the read-only gateway and returns
 * it, or throws. There are two failure paths. Any exception raised inside the request becomes an
 * HttpRequestException with a fixed connection message. An unsuccessful result becomes a
 * GatewayFailedException.
 */
using System.Net.Http;
using System.Threading.Tasks;
using Norlerex.Ablaufsteuerung.Services.Hardware.Internal.ToolTypePlateData.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Configuration;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Ablaufsteuerung.Services.Infrastructure;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Exceptions;
using System;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Internal.ToolTypePlateData
{
    public class ToolTypePlateDataService : IToolTypePlateDataService
    {
        private readonly IReadableApiGateway ReadGateway;

        private readonly IConfigurationService ConfigurationService;

        public ToolTypePlateDataService(IReadableApiGateway readGateway, IConfigurationService configurationService)
        {
            ReadGateway = readGateway;
            ConfigurationService = configurationService;
        }

        public async Task<ToolTypePlateData.Model.ToolTypePlateData> GetToolTypePlateData()
        {
            // Placeholder only. The throw after the try block is reached only once the gateway
            // call has assigned an unsuccessful result, and because that throw sits outside the
            // try, it is not rewrapped.
            var result = default(ApiResult<ToolTypePlateData.Model.ToolTypePlateData, ErrorFailedDescription>);

            try
            {
                result = await ReadGateway.GetAsync<ToolTypePlateData.Model.ToolTypePlateData, ErrorFailedDescription>(
                    ConfigurationService.ToolTypePlateDataUri);
                if (result.Succeeded)
                {
                    return result.SuccessContent;
                }
            }
            catch
            {
                // Every exception thrown in the try block ends here and is replaced by this one;
                // the caught exception is not passed on as inner exception.
                throw new HttpRequestException("!!! Couldn't send request to AST - Please check the connection !!!" + Environment.NewLine + Environment.NewLine);
            }

            throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }
    }
}
