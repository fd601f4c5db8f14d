/*
 * Stored form of the procedure security settings. It adds a database key to the shared model and
 * converts the settings into the OPC UA server's own settings types.
 */
using Norlerex.Domain.OpcUa.Server.Model;
using Norlerex.Smart.Services.Hardware.Procedure.Security.Model;
using System.Text.Json.Serialization;

namespace Norlerex.Smart.WebApi.Domain.Procedure.Security.Storage;

public sealed class ProcedureSecurityDb : ProcedureSecurity
{
    /// <summary>
    /// The key is left out of JSON, so GET responses show only the settings sections.
    /// </summary>
    [JsonIgnore]
    public int ProcedureSecurityId { get; set; }

    /// <summary>
    /// Copies section references, not values, so the viewModel's General and Authentication objects
    /// become this object's sections.
    /// </summary>
    public void MapProperties(ProcedureSecurity viewModel)
    {
        General = viewModel.General;
        Authentication = viewModel.Authentication;
    }

    public OpcUaServerSecuritySettings ToServerSecuritySettings()
    {
        // The local SecurityMode enum is offset by one from OpcSecurityMode, so a local value of 0
        // maps to Opc value 1. The algorithm and authentication mode are cast by number with no
        // offset, so their numeric values must line up.
        return new OpcUaServerSecuritySettings
        {
            General = new OpcUaServerSecuritySettingsGeneral
            {
                AutoAcceptUntrustedCertificates = General.AutoAcceptUntrustedCertificates,
                SecurityAlgorithm = (Opc.UaFx.OpcSecurityAlgorithm)General.SecurityAlgorithm,
                SecurityMode = (Opc.UaFx.OpcSecurityMode)(General.SecurityMode + 1),
                ServerCertificate = General.ServerCertificate,
                ServerCertificatePassword = General.ServerCertificatePassword
            },
            Authentication = new OpcUaServerSecuritySettingsAuthentication
            {
                AuthenticationMode = (Norlerex.Domain.OpcUa.Server.Model.AuthenticationMode)Authentication.AuthenticationMode,
                ProcedureUserCredential = new UserCredential
                {
                    Username = Authentication.ProcedureUserCredential.Username,
                    Password = Authentication.ProcedureUserCredential.Password
                },
                UserCertificate = Authentication.UserCertificate,
                UserCertificatePassword = Authentication.UserCertificatePassword
            }
        };
    }
}
