using Norlerex.Ablaufsteuerung.Services.Hardware.Settings.ScrewingRelated.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Configuration;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Exceptions;
using System.Threading.Tasks;

namespace Norlerex.Smart.WebApi.OpcUa.Objects.Devices.Norlerex.Ast.Model.Settings.ScrewdrivingRelated;

/// <summary>
/// Reads and saves the screwdriving settings of one controller; both operations use the same
/// address from the configuration.
/// </summary>
public class ScrewdrivingRelatedSettingServiceSmart
{
    private readonly IReadableApiGateway? ReadGateway;
    private readonly IReadWriteApiGateway? WriteGateway;
    private readonly IConfigurationService? ConfigurationService;

    public ScrewdrivingRelatedSettingServiceSmart(IReadableApiGateway? readGateway, IReadWriteApiGateway? writeGateway, IConfigurationService? configurationService)
    {
        ReadGateway = readGateway;
        WriteGateway = writeGateway;
        ConfigurationService = configurationService;
    }

    /// <summary>
    /// Loads the screwing related setting.
    /// </summary>
    /// <returns>A <see cref="ScrewdrivingRelatedSettingSmart"/> instance.</returns>
    /// <exception cref="GatewayFailedException">An error has occured while loading screwing related setting.</exception>
    /// <exception cref="System.Exception">An undefined error has occured.</exception>
    public async Task<ScrewdrivingRelatedSettingSmart> GetScrewdrivingRelatedSetting()
    {
        // Every call fetches again; nothing is cached between a read and a later save.
        var result = await ReadGateway.GetAsync<ScrewdrivingRelatedSettingSmart, ErrorFailedDescription>(ConfigurationService.ScrewingRelatedSettingsUri);

        if (!result.Succeeded) throw new GatewayFailedException(result.StatusCode, result.FailureContent);

        return result.SuccessContent;
    }

    /// <summary>
    /// Saves the screwing related setting.
    /// </summary>
    /// <param name="screwingRelatedSetting"><see cref="ScrewdrivingRelatedSettingSmart"/> to be saved.</param>
    /// <returns>
    /// A task that represents the asynchronous operation.
    /// </returns>
    /// <exception cref="GatewayFailedException">An error occured while saving by the gateway.</exception>
    public async Task SaveScrewdrivingRelatedSetting(ScrewdrivingRelatedSettingSmart screwingRelatedSetting)
    {
        // The whole settings object is posted, so any field left at its default overwrites the
        // value on the controller.
        var result = await WriteGateway.PostAsync<ScrewdrivingRelatedSettingSmart, ErrorFailedDescription>(ConfigurationService.ScrewingRelatedSettingsUri, screwingRelatedSetting);

        // Only a failure is reported, by GatewayFailedException; the success content is discarded.
        if (!result.Succeeded) throw new GatewayFailedException(result.StatusCode, result.FailureContent);
    }
}

/// <summary>
/// Settings payload sent to and read from the controller; property names and types shape the
/// serialized request.
/// </summary>
public class ScrewdrivingRelatedSettingSmart
{
    public MainDirection MainDirection { get; set; }
    public ActiveInactiveEum SpeedReduction { get; set; }
    public StartMode StartMode { get; set; }
    public ProgramChoice PrgChoice { get; set; }
    public StartEnable StartEnable { get; set; }
    public StartEnableMode StartEnableMode { get; set; }
    public int PrgHandtool1 { get; set; }
    public int PrgHandtool2 { get; set; }
    public ProcessDisplay ProcessDisplay { get; set; }
    /// <summary>
    /// Plain ints with no range checks on this side; any limits depend on the controller.
    /// </summary>
    public int StartSignalTimeout { get; set; }
    public int ReloadDurationInMilliseconds { get; set; }
    public ActiveInactiveEum CanReloadByDisplay { get; set; }
}
