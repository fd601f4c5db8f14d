/*
 * Holds a procedure's general and authentication security settings and converts them into the
 * domain server security settings model, mapping each enum by its numeric value.
 */
using Norlerex.Domain.OpcUa.Server.Model;
using Opc.UaFx;
using OS = Norlerex.Domain.OpcUa.Server.Model.OpcUaServerSecuritySettingsAuthentication;
using OSG = Norlerex.Domain.OpcUa.Server.Model.OpcUaServerSecuritySettingsGeneral;
using UC = Norlerex.Domain.OpcUa.Server.Model.UserCredential;
namespace Norlerex.Smart.Services.Hardware.Procedure.Security.Model;

public class ProcedureSecurity
{
    
    /// <summary>
    /// Both sections start as new instances, so ToServerSecuritySettings can read them without null
    /// checks unless a caller assigns null.
    /// </summary>
    public ProcedureSecurityGeneral General { get; set; } = new ProcedureSecurityGeneral();
    public ProcedureSecurityAuthentication Authentication { get; set; } = new ProcedureSecurityAuthentication();

    /// <summary>
    /// Builds a new server settings object. The user credential is copied into a new object, while
    /// certificate strings are assigned by reference.
    /// </summary>
    public OpcUaServerSecuritySettings ToServerSecuritySettings()
    {
        // The security algorithm and authentication mode are cast at the same numeric value, but
        // the security mode is shifted by one. For example, a procedure mode with value 0 becomes
        // the OpcSecurityMode with value 1, and value 2 becomes value 3.
        return new OpcUaServerSecuritySettings()
        {
            General = new OSG()
            {
                AutoAcceptUntrustedCertificates = this.General.AutoAcceptUntrustedCertificates,
                SecurityAlgorithm = (OpcSecurityAlgorithm)this.General.SecurityAlgorithm,
                SecurityMode = (OpcSecurityMode)((int)this.General.SecurityMode + 1),
                ServerCertificate = this.General.ServerCertificate,
                ServerCertificatePassword = this.General.ServerCertificatePassword
            },
            Authentication = new OS()
            {
                AuthenticationMode = (Norlerex.Domain.OpcUa.Server.Model.AuthenticationMode)this.Authentication.AuthenticationMode,
                ProcedureUserCredential = new UC()
                {
                    Username = this.Authentication.ProcedureUserCredential.Username,
                    Password = this.Authentication.ProcedureUserCredential.Password,
                },
                UserCertificate = this.Authentication.UserCertificate,
                UserCertificatePassword = this.Authentication.UserCertificatePassword,
            }
        };
    }
}
