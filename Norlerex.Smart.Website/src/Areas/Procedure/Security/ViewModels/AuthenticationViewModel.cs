#nullable enable
using System.Collections.Generic;
using System.Xml.Serialization;
using Norlerex.Smart.Services.Hardware.Procedure.Overview.Model;
using Norlerex.Smart.Services.Hardware.Procedure.Security.Model;
using Norlerex.Smart.Website.Infrastructure.Internationalisation;
using Microsoft.AspNetCore.Mvc.Rendering;
using FluentValidation;
using FluentValidation.Internal;
using System.Linq.Expressions;

namespace Norlerex.Smart.Website.Areas.Procedure.Security.ViewModels;

public sealed class AuthenticationViewModel
{
    public AuthenticationViewModel()
    {
    }

    /// <summary>
    /// Reads ProcedureUserCredential without a null check, so the domain object must carry a
    /// credential.
    /// </summary>
    public AuthenticationViewModel(ProcedureSecurityAuthentication procedureSecurityAuthentication) : this()
    {
        AuthenticationMode = procedureSecurityAuthentication.AuthenticationMode;
        UserName = procedureSecurityAuthentication.ProcedureUserCredential.Username;
        Password = procedureSecurityAuthentication.ProcedureUserCredential.Password;
        UserCertificatePassword = procedureSecurityAuthentication.UserCertificatePassword;
    }

    // Authentication Section
    [LocalizedDisplayName("ProcedureSecurityAuthenticationMode")]
    public AuthenticationMode AuthenticationMode { get; set; }

    public IEnumerable<SelectListItem> SelectableAuthenticationModes { get; set; }

    [LocalizedDisplayName("ProcedureSecurityUsername")]
    public string? UserName { get; set; }

    [LocalizedDisplayName("ProcedureSecurityPassword")]
    public string? Password { get; set; }

    /// <summary>
    /// Not copied by either mapping; it exists only on the form.
    /// </summary>
    [LocalizedDisplayName("ProcedureSecuritySslUserCertificate")]
    public bool SelectSslUserCertificate { get; set; }

    [LocalizedDisplayName("ProcedureSecurityUserCertificatePassword")]
    public string UserCertificatePassword { get; set; }

    /// <summary>
    /// Always creates a new credential object, even when both the username and the password are
    /// null.
    /// </summary>
    public ProcedureSecurityAuthentication ToDomainModel()
    {
        var retVal = new ProcedureSecurityAuthentication();
        retVal.ProcedureUserCredential = new ProcedureUserCredential()
        {
            Username = UserName,
            Password = Password
        };
        retVal.AuthenticationMode = AuthenticationMode;
        retVal.UserCertificatePassword = UserCertificatePassword;
        return retVal;
    }
}

public sealed class AuthenticationViewModelValidator : AbstractValidator<AuthenticationViewModel>
{
    public AuthenticationViewModelValidator()
    {
        // Both rules apply only in ByCredentials mode; in other modes empty credentials pass
        // and are saved as they are.
        RuleFor(x => x.UserName).NotNull().NotEmpty().MaximumLength(255)
            .When(x => x.AuthenticationMode == AuthenticationMode.ByCredentials);

        // In that mode the password must be 4 to 20 characters long; for example, a 3-character or
        // a 21-character password fails.
        RuleFor(x => x.Password).NotNull().NotEmpty().Length(4, 20)
            .When(x => x.AuthenticationMode == AuthenticationMode.ByCredentials);
    }
}
