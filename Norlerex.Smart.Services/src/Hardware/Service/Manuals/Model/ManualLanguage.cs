namespace Norlerex.Smart.Services.Hardware.Service.Manuals.Model;

/// <summary>
/// ManualLanguage model.
/// </summary>
public sealed class ManualLanguage
{
    /// <summary>
    /// Description of the manual language.
    /// </summary>
    public string Description { get; set; }
    /// <summary>
    /// culture information for the language.
    /// </summary>
    public string Culture { get; set; }
}
