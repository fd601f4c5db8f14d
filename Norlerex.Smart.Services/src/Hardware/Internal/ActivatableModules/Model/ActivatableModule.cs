using Norlerex.License.Model;

namespace Norlerex.Smart.Services.Hardware.Internal.ActivatableModules.Model;

/// <summary>
/// Describes an activatable module / extension
/// </summary>
public sealed class ActivatableModule
{
    /// <summary>
    /// The module / extension id (this id is used only internaly for ram storage)
    /// </summary>
    public string? ModuleId { get; set; }

    /// <summary>
    /// The name of the module / extension
    /// </summary>
    public string? ModuleName { get; set; }

    /// <summary>
    /// The name of the module / extension (as backup - should not be transmitted via network!)
    /// </summary>
    public string? ModuleNameBackup { get; set; }

    /// <summary>
    /// The module / extension description
    /// </summary>
    public string? Description { get; set; }

    /// <summary>
    /// The module / extension description (as backup - should not be transmitted via network!)
    /// </summary>
    public string? DescriptionBackup { get; set; }

    /// <summary>
    /// The order / sales number - is necessary for requesting an activation key!
    /// </summary>
    public string? OrderNumber { get; set; }

    /// <summary>
    /// The category in which the module / extension may be categorized. Is necessary for representation of the UI side
    /// </summary>
    public ActivatableModuleCategory Category { get; set; }

    /// <summary>
    /// The icon file containing the module / extension icon
    /// </summary>
    public Uri? IconFile { get; set; }

    /// <summary>
    /// A list of files containing module / extension screenshots
    /// </summary>
    public List<string> ScreenshotFiles { get; }

    /// <summary>
    /// The current state of licensing such as "activate" or "A valid activation is needed".
    /// Necessary for binding the correct ui representation
    /// </summary>
    public ActivationState State { get; set; }

    /// <summary>
    /// The access / target url of the targetted module / extension
    /// </summary>
    public Uri? TargetResource { get; set; }

    /// <summary>
    /// The date until the activation is valid
    /// </summary>
    public DateTime? ActivationIsValidUntil { get; set; }

    /// <summary>
    /// The id from the eazymaintenance license server to identify a license for request (which is not necessary for client, but we need this for the request process)
    /// </summary>
    public int EzmLicenseId { get; set; }

    /// <summary>
    /// The unique request key which is necessary to request an unlock key for this module / extension
    /// </summary>
    public string? RequestKey { get; set; }

    /// <summary>
    /// The unique unlock key which is necessary to unlock this module / extension AND MUST BE ENTERED BY USER
    /// (transmitted from SPS API to R/W API to this service for persisting in its database) 
    /// </summary>
    public string? ReleaseKey { get; set; }

    /// <summary>
    /// The unique shutdown key which is displayed to user in order to deactivate this module / extension
    /// </summary>
    public string? ShutDownKey { get; set; }

    /// <summary>
    /// The unique previous shutdown key 
    /// </summary>
    public string? PreviousShutDownKey { get; set; }

    /// <summary>
    /// True, if the module / extension is activated / licensed or false if not activated / licensed
    /// </summary>
    public bool IsLicenced => State == ActivationState.Activated;

    /// <summary>
    /// Injects no dependencies
    /// </summary>
    public ActivatableModule()
    {
        // ScreenshotFiles has no setter, so every constructor must create or assign the list.
        // Callers add to it rather than replace it.
        ScreenshotFiles = new List<string>();
    }

    /// <summary>
    /// Injects all dependencies
    /// </summary>
    /// <param name="moduleId">The module / extension id</param>
    /// <param name="moduleName">The module name</param>
    /// <param name="state">The current state of licensing</param>
    public ActivatableModule(string moduleId, string moduleName, ActivationState state)
    {
        ModuleId = moduleId;
        ModuleName = moduleName;
        State = state;
        // As in the parameterless constructor, the list starts empty so that it is never null
        // after construction.
        ScreenshotFiles = new List<string>();
    }

    /// <summary>
    /// Injects all dependencies
    /// </summary>
    /// <param name="moduleId">The module / extension id</param>
    /// <param name="moduleName">The module name</param>
    /// <param name="orderNumber">The order / sales number - is necessary for requesting an activation key!</param>
    /// <param name="description">The module / extension description</param>
    /// <param name="activatableModuleCategory">The category in which the module / extension may be categorized.</param>
    /// <param name="iconFile">The icon file containing the module / extension icon</param>
    /// <param name="screenshotFiles">A list of files containing module / extension screenshots</param>
    /// <param name="state">The current state of licensing such as "activate" or "A valid activation is needed"</param>
    /// <param name="targetResource">The access / target url of the targetted module / extension</param>
    public ActivatableModule(string moduleId, string moduleName, string orderNumber, string description, ActivatableModuleCategory activatableModuleCategory, Uri iconFile, List<string> screenshotFiles, ActivationState state, Uri targetResource)
    {
        // This overload leaves the backups, the validity date, the licence id and all keys at
        // their defaults.
        ModuleId = moduleId;
        ModuleName = moduleName;
        OrderNumber = orderNumber;
        Description = description;
        Category = activatableModuleCategory;
        IconFile = iconFile;
        // The caller's list reference is stored, not a copy, so later changes to that list show up
        // here.
        ScreenshotFiles = screenshotFiles;
        State = state;
        TargetResource = targetResource;
    }

    /// <summary>
    /// Gets the license object from ram storage model
    /// </summary>
    /// <returns>Returns the license object</returns>
    public AppLicence AsLicenseObject()
    {
        // EzmLicenseId, ModuleName and OrderNumber form the feature. The keys are renamed:
        // ReleaseKey becomes UnlockKey and ShutDownKey becomes ShutoffKey. The nested initializer
        // writes into the LicenceKeys instance that AppLicence already holds, so that instance
        // must not be null. PreviousShutDownKey, State and ActivationIsValidUntil are not carried
        // over.
        return new AppLicence(new AppFeature(EzmLicenseId, ModuleName, OrderNumber))
        {
            LicenceKeys =
            {
                RequestKey = RequestKey,
                UnlockKey = ReleaseKey,
                ShutoffKey = ShutDownKey
            }
        };
    }

    /// <summary>
    /// Save the language keys to a service backup values.
    /// Now you are able to restore the keys to it. 
    /// </summary>
    public void SaveLanguageKeys()
    {
        // This sets aside the current name and description so they can be overwritten, for example
        // with language-specific texts, and put back later by RestoreLanguageKeys.
        ModuleNameBackup = ModuleName;
        DescriptionBackup = Description;
    }

    /// <summary>
    /// Restore the backup values.
    /// Use SaveLanguageKeys before to make sure you will have the keys. 
    /// </summary>
    public void RestoreLanguageKeys()
    {
        // Unless the backups were set earlier, through SaveLanguageKeys or their setters, this
        // overwrites ModuleName and Description with null.
        ModuleName = ModuleNameBackup;
        Description = DescriptionBackup;
    }
}
