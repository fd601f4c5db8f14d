/*
 * Reads and writes the FTP client settings at one address, FtpSettingsUrl, which serves the GET
 * and both POSTs. Reading uses the read-only gateway. Both save overloads use the read-write
 * gateway: one takes an FtpModel and one takes a ready JSON string. Every method checks Succeeded
 * on the gateway result and turns a failure into a GatewayFailedException with the status code and
 * failure content, so callers see either success or an exception.
 */
using System.Threading.Tasks;
using Norlerex.Ablaufsteuerung.Services.Hardware.Industry40.Ftp.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Configuration;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Exceptions;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Industry40.Ftp
{
    public class FtpSettingsService : IFtpSettingsService
    {
        private readonly IReadableApiGateway ReadGateway;
        private readonly IReadWriteApiGateway WriteGateway;
        private readonly IConfigurationService ConfigurationService;

        public FtpSettingsService(IReadableApiGateway readGateway, IReadWriteApiGateway writeGateway, IConfigurationService configurationService)
        {
            ReadGateway = readGateway;
            WriteGateway = writeGateway;
            ConfigurationService = configurationService;
        }

        /// <summary>
        /// Receives the FTP Client setting from the server.
        /// </summary>
        public async Task<FtpModel> GetFtpSetting()
        {
            var result = await ReadGateway.GetAsync<FtpModel, ErrorFailedDescription>(ConfigurationService.FtpSettingsUrl);

            if (result.Succeeded)
            {
                return result.SuccessContent;
            }

            throw new GatewayFailedException(result.StatusCode, result.FailureContent);
        }

        /// <summary>
        /// Sends FTP client settings to the server.
        /// </summary>
        /// <param name="setting">The settings.</param>
        public async Task SaveFtpSetting(FtpModel setting)
        {
            // The result is typed with FtpModel, but only Succeeded, StatusCode and FailureContent
            // are read here, so any response body on success is discarded.
            var result = await WriteGateway.PostAsync<FtpModel, ErrorFailedDescription>(ConfigurationService.FtpSettingsUrl, setting);

            if (!result.Succeeded)
            {
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
            }
        }

        /// <summary>
        /// Sends FTP cient settings to the server.
        /// </summary>
        /// <param name="setting">Já odesílám string (v JSON formát). Ne objekt. :)</param>
        public async Task SaveFtpSetting(string setting)
        {
            // Same URL and error handling as the model overload. Here the caller must supply a
            // string that is valid JSON for FtpModel, because no model object is built before
            // posting.
            var result = await WriteGateway.PostJsonStringAsync<FtpModel, ErrorFailedDescription>(ConfigurationService.FtpSettingsUrl, setting);

            if (!result.Succeeded)
            {
                throw new GatewayFailedException(result.StatusCode, result.FailureContent);
            }
        }
    }
}
