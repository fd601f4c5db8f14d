/*
 * Edits the procedure's server settings: whether the server starts automatically, its port, and
 * the address or host name it uses. IpAddressProvider builds the choices for the address dropdown
 * from the local machine. SettingsController loads the stored ProcedureSetting into a
 * SettingsViewModel and fills that list. On a valid post it maps the form back and saves it. Both
 * actions render the Index view and report exceptions through WithFailure. The validator checks
 * only the port.
 */
using System.Net.NetworkInformation;
using System.Net.Sockets;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Mvc.Core.Extensions.HtmlHelper;
using Norlerex.Mvc.Core.Extensions.HtmlHelper.Model;
using Norlerex.Mvc.Telerik.Extensions;
using Norlerex.Smart.Services.Hardware.Procedure.Security.Model;
using Norlerex.Smart.Services.Hardware.Procedure.Settings;
using Norlerex.Smart.Services.Hardware.Procedure.Settings.Model;
using Norlerex.Smart.Website.Infrastructure.Alerts;
using Norlerex.Smart.Website.Infrastructure.Internationalisation.EnumTranslation;
using Norlerex.Smart.Website.Infrastructure.Internationalisation.EnumTranslation.Providers;
using FluentValidation;
using FluentValidation.Internal;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Norlerex.Mvc.Core.Extensions.Alerts;
using Norlerex.Smart.Website.Infrastructure.Internationalisation;
using System.Linq.Expressions;
using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Norlerex.Domain.OpcUa.Client.OpcUaClientService;
using Microsoft.Net.Http.Headers;
using Microsoft.Extensions.FileProviders;
using System.Security.Claims;
using Norlerex.Smart.Website.Infrastructure.ModalExtensions.TelerikWindows;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.Extensions.Primitives;
using System.Text.Json;
using Microsoft.AspNetCore.Diagnostics;
using System.Text.Json.Serialization;
using Microsoft.Extensions.Options;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace Norlerex.Smart.Website.Areas.Procedure.Settings;

/// <summary>
/// Builds the list in a fixed order: localhost, then the machine's host name, then each IPv4
/// address of the Ethernet and Wi-Fi interfaces. Duplicates are not removed.
/// </summary>
public class IpAddressProvider
{
    public IEnumerable<SelectListItem> All()
    {
        var returnValue = new List<SelectListItem>();
        returnValue.Add(new SelectListItem("localhost", "localhost"));

        var ipGlobalProperties = IPGlobalProperties.GetIPGlobalProperties();
        // The host name is added as it is, even when it is empty.
        returnValue.Add(new SelectListItem(ipGlobalProperties.HostName, ipGlobalProperties.HostName));

        ProcessAllNetworkInterfaces(returnValue);
        return returnValue;
    }

    private void ProcessAllNetworkInterfaces(List<SelectListItem> returnValue)
    {
        var allInterfaces = NetworkInterface.GetAllNetworkInterfaces();
        foreach (var networkInterface in allInterfaces)
        {
            // Only Wi-Fi and Ethernet interfaces are used, so loopback and other types are
            // skipped. Operational status is not checked, so an adapter that is down still adds
            // its addresses.
            if (networkInterface.NetworkInterfaceType == NetworkInterfaceType.Wireless80211 ||
                networkInterface.NetworkInterfaceType == NetworkInterfaceType.Ethernet)
            {
                ProcessUnicastAddressesOfNetworkInterfaces(returnValue, networkInterface);
            }
        }
    }

    private void ProcessUnicastAddressesOfNetworkInterfaces(List<SelectListItem> returnValue, NetworkInterface ni)
    {
        foreach (UnicastIPAddressInformation ip in ni.GetIPProperties().UnicastAddresses)
        {
            if (ip.Address.AddressFamily == AddressFamily.InterNetwork)
            {
               returnValue.Add(new SelectListItem($"{ip.Address} ({ni.Name})", ip.Address.ToString()));
            }
        }
    }
}

public sealed class SettingsController : ProcedureBaseController
{
    private readonly ITranslationService TranslationService;
    private readonly IProcedureSettingsService ProcedureSettingsService;

    public SettingsController(ITranslationService translationService, IProcedureSettingsService procedureSettingsService)
    {
        TranslationService = translationService;
        ProcedureSettingsService = procedureSettingsService;
    }

    public async Task<IActionResult> Index()
    {
        try
        {
            var settings = await ProcedureSettingsService.GetProcedureSetting();
            
            var viewModel = new SettingsViewModel(settings);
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
    public async Task<IActionResult> SaveSettings(SettingsViewModel viewModel)
    {
        // Filled before the validity check, so an invalid post also renders with the host choices.
       FillSelectables(viewModel);
        if (!ModelState.IsValid) return View("Index",viewModel);

        try
        {
            var settingsToSave = viewModel.ToDomainModel();
            // Only a valid post reaches this point; exceptions from mapping or saving are shown on
            // the same view with the posted values.
            await ProcedureSettingsService.SaveProcedureSetting(settingsToSave);
            return View("Index", viewModel).WithSuccess(TranslationService.Translate("ProcedureSettingsSuccessfullySaved"));
        }
        catch (Exception e)
        {
            return View("Index", viewModel).WithFailure(TranslationService, e);
        }
    }

    /// <summary>
    /// Enumerates the network interfaces again on every render, so the choices follow the machine's
    /// current addresses.
    /// </summary>
    private  static void FillSelectables(SettingsViewModel viewModel)
    {
        viewModel.SelectableIpAddresses = new IpAddressProvider().All();
    }
}

public sealed class SettingsViewModel
{
    public SettingsViewModel()
    {
        // Every instance gets the audit modal button, including one created by model binding
        // through this constructor.
        ShowAuditButtonInfo = new ModalIconButtonInfo("AuditModalButtonLabel", ButtonType.Info, string.Empty, "AuditModal");
    }
    /// <summary>
    /// Reads procedureSetting without a null check, so the service must return an object.
    /// </summary>
    public SettingsViewModel(ProcedureSetting procedureSetting) : this()
    {
        AutoStartServer = procedureSetting.AutoStartServer;
        ServerPort = procedureSetting.ServerPort;
        IpAddressOrHostname = procedureSetting.IpAddressOrHostname;
    }

    // Basic Settings
    [LocalizedDisplayName("ProcedureSettingsAutoStartServer")]
    public bool AutoStartServer { get; set; }

    [LocalizedDisplayName("ProcedureSettingsServerPort")]
    public int ServerPort { get; set; }

    public ModalIconButtonInfo ShowAuditButtonInfo { get; set; }
    [LocalizedDisplayName("IpAddressOrHostname")]
    public string IpAddressOrHostname { get; set; }

    public IEnumerable<SelectListItem> SelectableIpAddresses { get; set; }

    /// <summary>
    /// Copies only the three stored fields; the select list and the button info stay on the form.
    /// </summary>
    public ProcedureSetting ToDomainModel()
    {
        var retVal = new ProcedureSetting();
        retVal.AutoStartServer = AutoStartServer;
        retVal.ServerPort = ServerPort;
        retVal.IpAddressOrHostname = IpAddressOrHostname;
        return retVal;
    }
}

public sealed class SettingsViewModelValidator : AbstractValidator<SettingsViewModel>
{
    public SettingsViewModelValidator()
    {
        // ServerPort is an int, so NotNull always passes and NotEmpty rejects only 0. There is no
        // range check, so for example -1 or 70000 passes.
        RuleFor(x => x.ServerPort).NotNull().NotEmpty();
    }
}
