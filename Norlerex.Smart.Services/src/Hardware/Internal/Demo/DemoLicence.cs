namespace Norlerex.Smart.Services.Hardware.Internal.Demo;

/// <summary>
/// Describes the demo licence
/// </summary>
public class DemoLicence
{
    /// <summary>
    /// returns true if the runtime version of any opc ua app is had been licenced
    /// </summary>
    public bool IsRuntimeVersionLicenced { get; set; }

    /// <summary>
    /// True, If the runtime version is licenced or the demo is not expired yet
    /// </summary>
    public bool IsValid { get; set; }

    /// <summary>
    /// The start date of the demo licence
    /// </summary>
    public DateTime DemoStartedOn { get; set; }

    /// <summary>
    /// the date until the demo licence is valid
    /// </summary>
    public DateTime DemoLicenceValidTill { get; set; }

    /// <summary>
    /// The last check in time of the cron job service
    /// </summary>
    public DateTime LastCheckInCronJobService { get; set; }

    /// <summary>
    /// The total days of demo licence is valid
    /// </summary>
    public int ValidDaysRemainingForDemoLicence { get; set; }

    /// <summary>
    /// Text which will be displayed to user depending on licence state
    /// </summary>
    public string? ValidationText { get; set; }

    /// <summary>
    /// True, if the demo is expired
    /// </summary>
    public bool IsDemoExpired => ValidDaysRemainingForDemoLicence == 0;
}
