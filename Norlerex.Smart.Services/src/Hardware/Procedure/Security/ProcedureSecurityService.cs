using Norlerex.Smart.Services.Hardware.Procedure.Security.Model;
using Norlerex.Smart.Services.Infrastructure.Configuration;
using Norlerex.Smart.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Smart.Services.Infrastructure.Exceptions;


namespace Norlerex.Smart.Services.Hardware.Procedure.Security;

/// <summary>
/// Service responsable to get and save Procedure security settings via api.
/// </summary>
public sealed class ProcedureSecurityService : IProcedureSecurityService
{
    private readonly IReadableApiGateway ReadGateway;
    private readonly IReadWriteApiGateway WriteGateway;
    private readonly IConfigurationService ConfigurationService;

    public ProcedureSecurityService(IReadableApiGateway readGateway, IReadWriteApiGateway writeGateway, IConfigurationService configurationService) 
    {
        ReadGateway = readGateway;
        WriteGateway = writeGateway;
        ConfigurationService = configurationService;
    }

    /// <summary>
    /// Gets the procedure security.
    /// </summary>
    /// <returns>ProcedureSecurity.</returns>
    /// <exception cref="GatewayFailedException">Gateway throws an exception if the api is not available or procedure security settings are not available.</exception>
    public async Task<ProcedureSecurity> GetProcedureSecurity() 
    {
        // The returned model already holds the server certificate and user credentials, including
        // passwords.
        var result = await ReadGateway.GetAsync<ProcedureSecurity, ErrorFailedDescription>(ConfigurationService.ProcedureSecurityUri);

        if (result.Succeeded) 
        {
            return result.SuccessContent!;
        }

        throw new GatewayFailedException(result.StatusCode, result.FailureContent!);
    }
    /// <summary>
    /// Save procedure security settings.
    /// </summary>
    /// <exception cref="GatewayFailedException">Gateway will throw an exception, if api is not available or procedure security settings could not be saved.</exception>
    public async Task SaveProcedureSecurity(ProcedureSecurity procedureSecurity) 
    {
        // Certificates and passwords are sent inside the posted model along with the other
        // settings.
        var result = await WriteGateway.PostAsync<ProcedureSecurity, ErrorFailedDescription>(ConfigurationService.ProcedureSecurityUri, procedureSecurity);

        if (!result.Succeeded) 
        {
            throw new GatewayFailedException(result.StatusCode, result.FailureContent!);
        }
    }
}
