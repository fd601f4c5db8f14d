namespace Norlerex.Smart.Services.Hardware.Procedure.Security.Model;

public class ProcedureSecurityAuthentication
{
    /// <summary>
    /// The mode decides which of the credential and certificate fields below the server makes use
    /// of.
    /// </summary>
    public AuthenticationMode AuthenticationMode { get; set; }
    public ProcedureUserCredential ProcedureUserCredential { get; set; } = new ProcedureUserCredential();  
    /// <summary>
    /// Certificates will be provided by the front-end component.
    /// </summary>
    public string? UserCertificate { get; set; } = default!; //certificate will be stored as blob value
    /// <summary>
    /// Certificates' password will be provided by the front-end component.
    /// </summary>
    public string? UserCertificatePassword { get; set; } = default!; //certificate's password will be stored as blob value
}
