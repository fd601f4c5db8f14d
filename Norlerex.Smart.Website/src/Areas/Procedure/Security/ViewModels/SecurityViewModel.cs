using Norlerex.Mvc.Core.Extensions.HtmlHelper;
using Norlerex.Mvc.Core.Extensions.HtmlHelper.Model;
using Norlerex.Smart.Services.Hardware.Procedure.Security.Model;
namespace Norlerex.Smart.Website.Areas.Procedure.Security.ViewModels;

public sealed class SecurityViewModel
{
    public SecurityViewModel() => ShowAuditButtonInfo = new ModalIconButtonInfo("AuditModalButtonLabel", ButtonType.Info, string.Empty, "AuditModal");

    /// <summary>
    /// Chains to the parameterless constructor first, so the audit button info is set before the
    /// two parts are filled in.
    /// </summary>
    public SecurityViewModel(ProcedureSecurity procedureSecurity) : this()
    {
        InitGeneral(procedureSecurity);

        InitAuthentication(procedureSecurity);
    }

    public GeneralSecurityViewModel General { get; set; }

    public AuthenticationViewModel Authentication { get; set; }

    public ModalIconButtonInfo ShowAuditButtonInfo { get; set; }

    public ProcedureSecurity ToDomainModel()
    {
        return new ProcedureSecurity()
        {
            Authentication = Authentication.ToDomainModel(),
            General = General.ToDomainModel()
        };
    }

    /// <summary>
    /// With no authentication section, the mode defaults to Anonymous and the user name and
    /// password default to empty strings.
    /// </summary>
    private void InitAuthentication(ProcedureSecurity procedureSecurity)
    {
        Authentication = new AuthenticationViewModel
        {
            AuthenticationMode = procedureSecurity.Authentication?.AuthenticationMode ?? AuthenticationMode.Anonymous,
            Password = procedureSecurity.Authentication?.ProcedureUserCredential?.Password ?? string.Empty,
            UserName = procedureSecurity.Authentication?.ProcedureUserCredential?.Username ?? string.Empty
        };
    }

    /// <summary>
    /// With no general section, untrusted certificates are auto-accepted by default, and both the
    /// algorithm and the mode default to None.
    /// </summary>
    private void InitGeneral(ProcedureSecurity procedureSecurity)
    {
        General = new GeneralSecurityViewModel
        {
            AutoAcceptUntrustedCertificates = procedureSecurity.General?.AutoAcceptUntrustedCertificates ?? true,
            SecurityAlgorithm = procedureSecurity.General?.SecurityAlgorithm ?? SecurityAlgorithm.None,
            SecurityMode = procedureSecurity.General?.SecurityMode ?? SecurityMode.None
        };
    }
}
