namespace Norlerex.Smart.Services.Hardware.Procedure.Security.Model;

/// <summary>
/// General server security: certificate material, whether untrusted certificates are accepted, and
/// the security mode and algorithm.
/// </summary>
public class ProcedureSecurityGeneral
{
    /// <summary>
    /// Server certificates will be provided by the front-end component.
    /// </summary>
    public string? ServerCertificate { get; set; } //certificate will be stored as blob value
    /// <summary>
    /// Server certificates' password will be provided by the front-end component.
    /// </summary>
    public string? ServerCertificatePassword { get; set; } //certificate's password will be stored as blob value
    public bool AutoAcceptUntrustedCertificates { get; set; }
    /// <summary>
    /// Converted to OpcSecurityMode with an offset of +1 in ToServerSecuritySettings.
    /// </summary>
    public SecurityMode SecurityMode { get; set; }
    public SecurityAlgorithm SecurityAlgorithm { get; set; }
}
