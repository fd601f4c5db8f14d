using System.Collections.Generic;

namespace Norlerex.Smart.Services.Hardware.Service.Manuals.Model;

/// <summary>
/// All available manuals and languages.
/// </summary>
public sealed class ManualCollection 
{
    /// <summary>
    /// <see cref="Manual"/> of all available languages and manuals.
    /// </summary>
    public IEnumerable<Manual> Manuals { get; set; }

    /// <summary>
    /// Available manual languages.
    /// </summary>
    public IEnumerable<ManualLanguage> AvailableLanguages { get; set; }
}
