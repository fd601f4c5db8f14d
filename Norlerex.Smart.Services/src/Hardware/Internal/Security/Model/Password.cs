namespace Norlerex.Smart.Services.Hardware.Internal.Security.Model;

/// <summary>
/// Describes an user password
/// </summary>
public sealed class Password
{
    /// <summary>
    /// The password content
    /// </summary>
    public string? Keyphrase { get; set; }
}
