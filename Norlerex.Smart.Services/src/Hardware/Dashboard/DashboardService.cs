using Norlerex.Smart.Services.Hardware.Dashboard.Model;
using Norlerex.Smart.Services.Infrastructure.Configuration;
using Norlerex.Smart.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Smart.Services.Infrastructure.Exceptions;

namespace Norlerex.Smart.Services.Hardware.Dashboard;

/// <summary>
/// Describes an API service responsible for managing the API dashboard section
/// </summary>
public sealed class DashboardService : IDashboardService
{
    /// <summary>
    /// The gateway through which all HTTP request are sent
    /// </summary>
    private readonly IReadableApiGateway ReadableApiGateway;

    /// <summary>
    /// The configuration / uri source
    /// </summary>
    private readonly IConfigurationService ConfigurationService;

    /// <summary>
    /// Injects all dependencies
    /// </summary>
    /// <param name="readableApiGateway">The gateway through which all HTTP requests are sent</param>
    /// <param name="configurationService">The configuration / uri source</param>
    public DashboardService(IReadableApiGateway readableApiGateway, IConfigurationService configurationService)
    {
        ReadableApiGateway = readableApiGateway;
        ConfigurationService = configurationService;
    }

    /// <summary>
    /// Loads the dashboard necessary for the API dashboard site
    /// </summary>
    /// <returns>Returns the <see cref="DashboardContent"/></returns>
    /// <exception cref="GatewayFailedException">Thrown if request failed</exception>
    public async Task<DashboardContent> LoadDashboard()
    {
        // The whole dashboard comes from a single GET: message counts for today and the last seven
        // days, extension counts and system data items. Nothing is computed on this side.
        ApiResult<DashboardContent, ErrorFailedDescription> result = await ReadableApiGateway.GetAsync<DashboardContent, ErrorFailedDescription>(ConfigurationService.DashboardUri);
        // A failing status throws with the status code and the whole error body. Callers never get
        // a DashboardContent from a failed request.
        if (!result.Succeeded) throw new GatewayFailedException(result.StatusCode, result.FailureContent);

        return result.SuccessContent;
    }
}
