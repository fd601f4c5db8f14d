using System.Collections.Generic;
using System.Xml.Serialization;
using Norlerex.Smart.Services.Hardware.Procedure.Overview.Model;
using Norlerex.Smart.Services.Hardware.Procedure.Security.Model;
using Norlerex.Smart.Website.Infrastructure.Internationalisation;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace Norlerex.Smart.Website.Areas.Procedure.Security.ViewModels;

public sealed class GeneralSecurityViewModel
{
    public GeneralSecurityViewModel()
    {
    }

    public GeneralSecurityViewModel(ProcedureSecurityGeneral procedureSecurityGeneral) : this()
    {
        // Falls back to true only when there is no stored value; a stored false is kept.
        AutoAcceptUntrustedCertificates = procedureSecurityGeneral?.AutoAcceptUntrustedCertificates ?? true;
        SecurityMode = procedureSecurityGeneral?.SecurityMode ?? SecurityMode.None;
        SecurityAlgorithm = procedureSecurityGeneral?.SecurityAlgorithm ?? SecurityAlgorithm.None;
        ServerCertificatePassword = procedureSecurityGeneral?.ServerCertificatePassword;
    }

    // General Section
    [LocalizedDisplayName("ProcedureSecurityAutoAcceptUntrustedCertificates")]
    public bool AutoAcceptUntrustedCertificates { get; set; }

    [LocalizedDisplayName("ProcedureSecuritySecurityMode")]
    public SecurityMode SecurityMode { get; set; }

    /// <summary>
    /// The selectable lists and SelectSslServerCertificate are not carried by either mapping and
    /// must be set by the caller.
    /// </summary>
    public IEnumerable<SelectListItem> SelectableSecurityModes { get; set; }

    [LocalizedDisplayName("ProcedureSecuritySecurityAlgorithm")]
    public SecurityAlgorithm SecurityAlgorithm { get; set; }

    public IEnumerable<SelectListItem> SelectableSecurityAlgorithms { get; set; }

    [LocalizedDisplayName("SelectSslServerCertificate")]
    public bool SelectSslServerCertificate { get; set; }

    [LocalizedDisplayName("ServerCertificatePassword")]
    public string ServerCertificatePassword { get; set; }

    public ProcedureSecurityGeneral ToDomainModel()
    {
        var retVal = new ProcedureSecurityGeneral();
        retVal.AutoAcceptUntrustedCertificates = AutoAcceptUntrustedCertificates;
        retVal.SecurityAlgorithm = SecurityAlgorithm;
        retVal.SecurityMode = SecurityMode;
        retVal.ServerCertificatePassword = ServerCertificatePassword;
        return retVal;
    }
}
