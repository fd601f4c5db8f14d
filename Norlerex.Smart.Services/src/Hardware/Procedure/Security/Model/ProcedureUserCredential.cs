/*
 * Username and password pair nested in ProcedureSecurityAuthentication; both may be null.
 */
namespace Norlerex.Smart.Services.Hardware.Procedure.Security.Model;

public class ProcedureUserCredential
{
    public string? Username { get; set; }

    public string? Password { get; set; }   
}
