namespace Norlerex.Smart.Services.Hardware.Internal.Activation.Model;

/// <summary>
/// Describes a request key file which is send to backend in CSV format
/// </summary>
public sealed class RequestKeyFile
{
    /// <summary>
    /// The name of the request key file
    /// </summary>
    public string? FileName { get; set; }

    /// <summary>
    /// The request key file content in CSV format
    /// </summary>
    public string? FileContent { get; set; }
}
