/*
 * Shows the node tree of the local OPC UA server and reads single node values from it.
 * FillViewModel first asks the server service whether the local server is started. Only then does
 * it start the client against the local IP address and the stored port with the stored security
 * settings, browse the Devices node and sort the result. Index renders that model, and
 * BrowseLocalNodes returns the tree as JSON text. ReadVariableValue reads one node through the
 * client service. A failure while browsing leaves an empty tree and does not raise an error.
 */
using System.Text.Json;
using FluentValidation;
using FluentValidation.Internal;
using Norlerex.Domain.OpcUa.Client.OpcUaClientService;
using Norlerex.Mvc.Core.Extensions.StringExtensions;
using Norlerex.Smart.Services.Hardware.Procedure.Overview;
using Norlerex.Smart.Services.Hardware.Procedure.Overview.Model;
using Norlerex.Smart.Services.Hardware.Procedure.Security;
using Norlerex.Smart.Services.Hardware.Procedure.Settings;
using Norlerex.Smart.Website.Infrastructure.Alerts;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Razor.TagHelpers;
using Microsoft.AspNetCore.Mvc;
using Norlerex.Mvc.Core.Extensions.HtmlHelper;
using Norlerex.Mvc.Core.Extensions.HtmlHelper.Model;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Domain.OpcUa.Client.OpcUaClientService.Model;
using Norlerex.Mvc.Core.Extensions.Alerts;
using Norlerex.Mvc.Telerik.Extensions;
using Norlerex.Smart.Services.Infrastructure.NetworkHelpers;
using Norlerex.Smart.Services.Hardware.Procedure.Security.Model;
using Norlerex.Smart.Services.Hardware.Procedure.Settings.Model;
using Norlerex.Smart.Website.Infrastructure.Internationalisation.EnumTranslation.Providers;
using Norlerex.Smart.Website.Infrastructure.Internationalisation;
using Norlerex.Smart.Website.Infrastructure.Internationalisation.EnumTranslation;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Mvc.Rendering;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using System;
using System.ComponentModel.DataAnnotations;
using Microsoft.Net.Http.Headers;
using Microsoft.Extensions.FileProviders;
using System.Security.Claims;
using Norlerex.Smart.Website.Infrastructure.ModalExtensions.TelerikWindows;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.Extensions.Primitives;
using Microsoft.AspNetCore.Diagnostics;
using Microsoft.Extensions.Options;

namespace Norlerex.Smart.Website.Areas.Procedure.Sync;

public sealed class SyncController : ProcedureBaseController
{
    private readonly IOpcUaServerService OpcUaServerService;
    private readonly IProcedureSettingsService ProcedureSettingsService;
    private readonly IOpcUaClientService OpcUaClientService;
    private readonly IProcedureSecurityService ProcedureSecurityService;
    private readonly ITranslationService TranslationService;
    /// <summary>
    /// Used only for the tree in BrowseLocalNodes: property names in camel case, case-insensitive
    /// reading, and enums written as strings.
    /// </summary>
    private readonly JsonSerializerOptions JsonSerializerOptions = new JsonSerializerOptions
    {
        PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
        PropertyNameCaseInsensitive = true,
        Converters = { new System.Text.Json.Serialization.JsonStringEnumConverter() }
    };

    public SyncController(
        IOpcUaServerService opcUaServerService,
        IProcedureSettingsService procedureSettingsService,
        IOpcUaClientService opcUaClientService,
        IProcedureSecurityService procedureSecurityService,
        ITranslationService translationService)
    {
        OpcUaServerService = opcUaServerService;
        ProcedureSettingsService = procedureSettingsService;
        OpcUaClientService = opcUaClientService;
        ProcedureSecurityService = procedureSecurityService;
        TranslationService = translationService;
    }

    public async Task<ActionResult> Index()
    {
        try
        {
            var viewModel = await FillViewModel();
            return View("Index", viewModel);
        }
        catch (Exception e)
        {
            return View("Index").WithFailure(TranslationService, e);
        }
    }

    /// <summary>
    /// The body is bound as a JSON string, for example the quoted literal "ns=2;s=Devices". This
    /// action does not start the client itself. Errors come back as a JSON object with success
    /// false and the exception message.
    /// </summary>
    public IActionResult ReadVariableValue([FromBody] string nodeId)
    {
        try
        {
            var value = OpcUaClientService.ReadNodeValue(nodeId);
            return Json(new { success = true, nodeId = nodeId, value = value });
        }
        catch (Exception e)
        {
            return Json(new { success = false, message = e.Message });
        }
    }

    public async Task<IActionResult> BrowseLocalNodes()
    {
        try
        {
            var result = await FillViewModel();
            // The tree is null when the server is not started or the client did not connect, and
            // it is empty after a failed browse. In either case this line throws, and the caller
            // gets success false.
            result.LocalNodeTree[0].Expanded = true;
            // The html field holds the JSON text of the tree produced with the options above, not
            // markup.
            return Json(new { success = true, html = JsonSerializer.Serialize(result.LocalNodeTree, JsonSerializerOptions) });
        }
        catch (Exception e)
        {
            return Json(new { success = false, message = e.Message });
        }
    }

    private async Task<SyncViewModel> FillViewModel()
    {
        var viewModel = GenerateGeneralViewModel();
        var serverStateInfo = await GetServerStateInfo(viewModel);
        // When the server is not started, the client is never started, LocalNodeTree stays null
        // and LocalClientIsConnected stays false.
        if (serverStateInfo.IsStarted)
        {
            try
            {
                await StartClientAndBrowseNodes(viewModel);
            }
            catch (Exception)
            {
                //server not online currently
                viewModel.LocalNodeTree = new List<OpcNodeInfoModel>();
                // Any exception from starting, browsing or sorting lands here, not only a failed
                // connection.
                viewModel.LocalClientIsConnected = false;
            }
        }

        return viewModel;
    }

    private async Task StartClientAndBrowseNodes(SyncViewModel viewModel)
    {
        var securitySettings = await ProcedureSecurityService.GetProcedureSecurity();
        // The host comes from NetworkHelper, not from the stored IpAddressOrHostname; only the
        // port is taken from the stored settings.
        var localIpAddress = NetworkHelper.GetIpAddress();
        var procedureSettings = await ProcedureSettingsService.GetProcedureSetting();
        var localPortNumber = procedureSettings.ServerPort;
        OpcUaClientService.StartClient($"opc.tcp://{localIpAddress}:{localPortNumber}", securitySettings.ToServerSecuritySettings());
        // If StartClient returns without a connection, the tree is left null and no error is
        // raised.
        if (OpcUaClientService.IsConnected)
        {
            // Browses from the Devices node in namespace 2. First throws when nothing is found,
            // and FillViewModel catches that.
            var nodeInfoModelList = OpcUaClientService.BrowseNode("ns=2;s=Devices");
            // The first node in browse order is expanded before the top level is sorted by name,
            // so after sorting the expanded node need not be at the top.
            nodeInfoModelList.First().Expanded = true;
            nodeInfoModelList.ForEach(x => x.RecursiveSort());
            viewModel.LocalNodeTree = nodeInfoModelList.OrderBy(x => x.Name).ToList();
            viewModel.LocalClientIsConnected = OpcUaClientService.IsConnected;
        }
    }

    private async Task<OpcUaStateInfo> GetServerStateInfo(SyncViewModel viewModel)
    {
        var serverStateInfo = await OpcUaServerService.GetStateInfo();
        viewModel.IsLocalServerRunning = serverStateInfo.IsStarted;
        return serverStateInfo;
    }

    private static SyncViewModel GenerateGeneralViewModel()
    {
        return new SyncViewModel();
    }
}

/// <summary>
/// Filled by FillViewModel. LocalNodeTree stays null unless the server was started and the client
/// connected.
/// </summary>
public sealed class SyncViewModel
{
    // Local Node / Server Settings
    public bool IsLocalServerRunning { get; set; }

    // PLC Node / Server Setting
    public bool IsPlcServerRunning { get; set; }
    public string PlcIpAddress { get; set; }
    public string PlcAuthToken { get; set; }
    public int PlcPortNumber { get; set; }

    // Browse Results
    public List<OpcNodeInfoModel> LocalNodeTree { get; set; }
    public List<OpcNodeInfoModel> PlcNodeTree { get; set; }
    public bool LocalClientIsConnected { get; set; }
    public bool PlcClientIsConnected { get; set; }
}
