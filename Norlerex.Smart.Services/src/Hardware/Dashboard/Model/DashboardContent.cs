using Norlerex.Smart.Services.Hardware.SystemOverview.SystemData.Model;

namespace Norlerex.Smart.Services.Hardware.Dashboard.Model;

/// <summary>
/// Describes the dashboard model containing all necessary data in order to present the api homecreen
/// </summary>
public sealed class DashboardContent
{
    /// <summary>
    /// The amount of produced system messages today
    /// </summary>
    public int SystemMessagesToday { get; set; }

    /// <summary>
    /// The amount of all produced system messages for the last seven days
    /// </summary>
    public int SystemMessagesLastSevenDays { get; set; }

    /// <summary>
    /// The amount of installed extensions on this device. Extensions are applications which is possible to be installed
    /// (such as Demotimer, History function and many more)
    /// </summary>
    public int InstalledExtensions { get; set; }

    /// <summary>
    /// The total amount of available extensions. This number might be changed on further update rounds
    /// </summary>
    public int TotalAvailableExtensions { get; set; }

    /// <summary>
    /// The extensions logs
    /// </summary>
    public List<SystemDataItem> SystemData { get; set; } = new();
}
