/*
 * Exposes software identity and update status as a root-level category. Manufacturer and version
 * come from static infrastructure resources. The three [OpcAutoUpdate] properties read the shared
 * UpdateCheckCache on every access. CheckForUpdate passes an on-demand check to the injected
 * IUpdateCheckExecutor, and UpdateState is the shape of its result.
 */
using System;
using Norlerex.Smart.Infrastructure;
using Norlerex.Smart.WebApi.Infrastructure.Update;
using Norlerex.Smart.WebApi.OpcUa.Infrastructure.Events;
using Norlerex.Smart.WebApi.OpcUa.Infrastructure.NodeStructure;

namespace Norlerex.Smart.WebApi.OpcUa.Objects.SoftwareItemIdentification;

public class SoftwareItemIdentificationCategory : IOpcCategory
{
    public string Identifier => "SoftwareItemIdentification";
    public string ParentIdentifier => null;
    public string NameLanguageIdentifier => "SoftwareItemIdentification";
    public int SortPriority => 1;
    public string OptionalBadgeIconIdentifier => null;
    public string[] AdditionalSearchTokens => Array.Empty<string>();

    public string Manufacturer => InfrastructureResources.Manufacturer;
    public string ProductVersion => InfrastructureResources.ProductVersion;
    
    [OpcAutoUpdate]
    public bool IsUpdateAvailable => UpdateCheckCache.UpdateResult.HasNewerVersion;
    
    [OpcAutoUpdate]
    public bool CanUpdateServerBeReached => UpdateCheckCache.CanUpdateServerBeReached;

    [OpcAutoUpdate]
    public DateTime LastTimeForUpdateCheck => UpdateCheckCache.LastTimeUpdateChecked;
    
    private readonly IUpdateCheckExecutor UpdateCheckerExecutor;

    public SoftwareItemIdentificationCategory(IUpdateCheckExecutor updateCheckerExecutor)
    {
        UpdateCheckerExecutor = updateCheckerExecutor;
    }

    /// <summary>
    /// Returns the executor's result directly; nothing in this class writes that result into
    /// UpdateCheckCache.
    /// </summary>
    public UpdateState CheckForUpdate()
    {
        return UpdateCheckerExecutor.CheckForUpdate();
    }

}

/// <summary>
/// Holds whether a newer version exists and its version number; both setters are public, so any
/// producer can fill them.
/// </summary>
public class UpdateState
{
    public bool HasNewerVersion { set; get; }
    public string NewestVersionNumber { set; get; }
}
