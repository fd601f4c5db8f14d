using System;

namespace Norlerex.Smart.Services.Hardware.Service.Manuals.Model;
/// <summary>
/// Manual model.
/// </summary>
public sealed class Manual 
{
    /// <summary>
    /// Get or set the language description.
    /// </summary>
    public string Description { get; set; }

    /// <summary>
    /// Get or set the url of the item
    /// </summary>
    public Uri Url { get; set; }

    /// <summary>
    /// The culture the manual was translated for.
    /// </summary>

    public string Culture { get; set; }

}
