using System.Collections.Generic;
using System.Threading.Tasks;
using Norlerex.Ablaufsteuerung.Services.Hardware.SystemOverview.ToolData.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Configuration;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Exceptions;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.SystemOverview.ToolData
{
    /// <inheritdoc />
    /// <summary>
    /// Represents an implementation of a <see cref="ToolDataService" />.
    /// </summary>
    public sealed class ToolDataService : IToolDataService
    {
        /// <summary>
        /// The configuration service instance.
        /// </summary>
        private readonly IConfigurationService ConfigurationService;

        /// <summary>
        /// The gateway to use for reading.
        /// </summary>
        private readonly IReadableApiGateway ReadGateway;

        /// <summary>
        /// The gateway to use for writing.
        /// </summary>
        private readonly IReadWriteApiGateway WriteGateway;

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolDataService"/> class.
        /// </summary>
        /// <param name="readGateway">The gateway to use for reading.</param>
        /// <param name="writeGateway">The gateway to use for writing.</param>
        /// <param name="configurationService">The configuration service to use.</param>
        public ToolDataService(
            IReadableApiGateway readGateway,
            IReadWriteApiGateway writeGateway,
            IConfigurationService configurationService)
        {
            // Reads and writes go through separate gateways, but both use the same ToolDataUri.
            // None of the three arguments is null-checked.
            this.ReadGateway = readGateway;
            this.WriteGateway = writeGateway;
            this.ConfigurationService = configurationService;
        }

        /// <inheritdoc />
        public async Task<List<ToolDataItem>> LoadToolDataList()
        {
            // This is a GET on the tool data address. A successful response returns its content as
            // delivered, which may be null if the body was empty.
            var response =
                await this.ReadGateway.GetAsync<List<ToolDataItem>, ErrorFailedDescription>(this.ConfigurationService
                    .ToolDataUri);

            if (response.Succeeded)
            {
                return response.SuccessContent;
            }

            throw new GatewayFailedException(response.StatusCode, response.FailureContent);
        }

        /// <inheritdoc />
        public async Task SaveToolDataItem(ToolDataItem toolDataItem)
        {
            // Saving is a POST of a single item to the same address the list is read from. The
            // string reply type is only used for the success content, which is then ignored.
            var response =
                await this.WriteGateway.PostAsync<string, ErrorFailedDescription>(
                    this.ConfigurationService.ToolDataUri,
                    toolDataItem);

            // Only failure is acted on. A success ends the task without returning anything.
            if (!response.Succeeded)
            {
                throw new GatewayFailedException(response.StatusCode, response.FailureContent);
            }
        }
    }
}
