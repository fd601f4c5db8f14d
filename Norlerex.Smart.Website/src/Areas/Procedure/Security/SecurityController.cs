/*
 * Lets a user view and save the OPC UA security settings of the procedure. Index loads the stored
 * ProcedureSecurity, wraps it in a SecurityViewModel and fills the dropdown lists.
 * SaveSecuritySettings refills those lists and checks model state. It then stops a connected OPC
 * UA client, maps the form to the domain model, merges in the certificates and saves. An uploaded
 * certificate file is stored as a Base64 string; without an upload, the stored certificate and its
 * password are kept. Both actions render the Index view and report exceptions through WithFailure.
 */
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Smart.Services.Hardware.Procedure.Overview.Model;
using Norlerex.Smart.Services.Hardware.Procedure.Security;
using Norlerex.Smart.Website.Infrastructure.Alerts;

using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.StaticFiles;
using FluentValidation;
using FluentValidation.Internal;

using System;
using System.Threading.Tasks;
using Norlerex.Domain.OpcUa.Client.OpcUaClientService;
using Norlerex.Mvc.Core.Extensions.Alerts;
using Norlerex.Smart.Services.Hardware.Procedure.Security.Model;
using Norlerex.Smart.Website.Infrastructure.Internationalisation;
using Norlerex.Smart.Website.Infrastructure.Internationalisation.EnumTranslation.Providers;
using System.Linq.Expressions;
using Norlerex.Smart.Website.Areas.Procedure.Security.ViewModels;
using System.IO;
using System.ComponentModel.DataAnnotations;
using Norlerex.Mvc.Core.Extensions.FileHandling;
using Norlerex.Mvc.Core.Extensions.FileHandling.Model;
using Norlerex.Mvc.Core.Extensions.HtmlHelper;
using Norlerex.Mvc.Core.Extensions.HtmlHelper.Model;
using Norlerex.Smart.Website.Infrastructure.Controllers.FileHandling;
using Microsoft.Net.Http.Headers;
using Microsoft.Extensions.FileProviders;

using System.Security.Claims;
using Norlerex.Smart.Website.Infrastructure.ModalExtensions.TelerikWindows;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.Extensions.Primitives;
using Microsoft.AspNetCore.Http;

using Microsoft.AspNetCore.Diagnostics;

using System.Text.Json;
using Norlerex.Smart.Services.Hardware.Procedure.Settings;
using Norlerex.Smart.Services.Infrastructure.NetworkHelpers;
using Norlerex.Mvc.Telerik.Extensions;
using Norlerex.Smart.Website.Infrastructure.Internationalisation.EnumTranslation;
using Microsoft.Extensions.Options;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Razor.TagHelpers;
using System.Text.Json.Serialization;

using System.ComponentModel.DataAnnotations.Schema;
using FluentValidation.Results;

namespace Norlerex.Smart.Website.Areas.Procedure.Security;

public sealed class SecurityController : ProcedureBaseController
{
    private readonly ITranslationService TranslationService;
    private readonly IProcedureSecurityService ProcedureSecurityService;
    /// <summary>
    /// Used here only to stop a connected client before a save; nothing in this controller starts
    /// it again.
    /// </summary>
    private readonly IOpcUaClientService OpcUaClientService;


    public SecurityController(
        ITranslationService translationService,
        IProcedureSecurityService procedureSecurityService,
        IOpcUaClientService opcUaClientService)
    {
        TranslationService = translationService;
        ProcedureSecurityService = procedureSecurityService;
        OpcUaClientService = opcUaClientService;
    }

    public async Task<IActionResult> Index()
    {
        try
        {
            var securityFromDb = await ProcedureSecurityService.GetProcedureSecurity();
            
            var viewModel = new SecurityViewModel(securityFromDb);
            FillSelectables(viewModel);
            return View("Index", viewModel);
        }
        catch (Exception e)
        {
            // On failure Index is rendered with no model, and the exception is attached as a
            // failure alert.
            return View("Index").WithFailure(TranslationService, e);
        }
    }

    [HttpPost]
    [ValidateAntiForgeryToken]
    public async Task<IActionResult> SaveSecuritySettings(SecurityViewModel viewModel, IFormFile serverCertificate, IFormFile userCertificate)
    {
        // Filled before the validity check, so an invalid post also renders with its dropdown
        // choices.
        FillSelectables(viewModel);

        if (!ModelState.IsValid) return View("Index", viewModel);

        try
        {
            // The client is stopped before the save runs, so it stays stopped even when the save
            // then fails.
            if (OpcUaClientService.IsConnected) OpcUaClientService.StopClient();
            // With no security mode the algorithm is forced to None, whatever was selected, so
            // mode None is never saved together with an algorithm.
            if (viewModel.General.SecurityMode == SecurityMode.None)
            {
                viewModel.General.SecurityAlgorithm = SecurityAlgorithm.None;
            }

            var settingsToSave = viewModel.ToDomainModel();
            await HandleCertificates(serverCertificate, userCertificate, settingsToSave);

            await ProcedureSecurityService.SaveProcedureSecurity(settingsToSave);
            return View("Index", viewModel).WithSuccess(TranslationService.Translate("ProcedureSettingsSuccessfullySaved"));
        }
        catch (Exception e)
        {
            return View("Index", viewModel).WithFailure(TranslationService, e);
        }
    }

    /// <summary>
    /// Each call creates new providers and replaces all three lists; the lists hold no state from
    /// earlier requests.
    /// </summary>
    private static void FillSelectables(SecurityViewModel viewModel)
    {
        viewModel.Authentication.SelectableAuthenticationModes = new AuthenticationModeProvider().All();
        viewModel.General.SelectableSecurityAlgorithms = new SecurityAlgorithmProvider().All();
        viewModel.General.SelectableSecurityModes = new SecurityModeProvider().All();
    }

    /// <summary>
    /// Each certificate is handled on its own. A posted file replaces the certificate and keeps the
    /// password typed in the form. With no file, the stored certificate is used, and so is the
    /// stored password, which overrides the typed one. For example, posting no server file with a
    /// new server password saves the old password. The method assumes settingsToSave has non-null
    /// General and Authentication sections.
    /// </summary>
    private async Task HandleCertificates(IFormFile serverCert, IFormFile userCert, ProcedureSecurity settingsToSave)
    {
        // Server Certificate file or local certificate file
        if (serverCert != null)
        {
            settingsToSave.General.ServerCertificate = FromFileToString(serverCert);
        }
        else
        {
            var oldSettings = await ProcedureSecurityService.GetProcedureSecurity();
            // The null-conditional reads give null for the certificate and the password when the
            // stored settings have no General section.
            settingsToSave.General.ServerCertificate = oldSettings.General?.ServerCertificate;
            settingsToSave.General.ServerCertificatePassword = oldSettings.General?.ServerCertificatePassword;
        }

        // User Certificate file or local certificate file
        if (userCert != null)
        {
            settingsToSave.Authentication.UserCertificate = FromFileToString(userCert);
        }
        else
        {
            // Loaded separately from the server branch, so when neither file is posted the stored
            // settings are read twice.
            var oldSettings = await ProcedureSecurityService.GetProcedureSecurity();
            settingsToSave.Authentication.UserCertificate = oldSettings.Authentication?.UserCertificate;
            settingsToSave.Authentication.UserCertificatePassword = oldSettings.Authentication?.UserCertificatePassword;
        }
    }

    /// <summary>
    /// Copies the whole upload into memory and returns its bytes as Base64. For example, a 3-byte
    /// file becomes a 4-character string, and an empty file gives an empty string.
    /// </summary>
    private static string FromFileToString(IFormFile file)
    {
        using var ms = new MemoryStream();
        file.CopyTo(ms);
        var fileBytes = ms.ToArray();
        return Convert.ToBase64String(fileBytes);
    }
}
