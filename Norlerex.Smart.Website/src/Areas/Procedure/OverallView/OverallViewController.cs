/*
 * Serves the procedure overview page. It builds a view model with the device IP, the configured
 * server port and a fresh websocket token. When the local OPC UA server reports it is started, the
 * model also gets a name-sorted node tree browsed through the OPC UA client. Index renders that
 * model, and BrowseNodes returns only the tree. The other actions pass node reads, method calls,
 * file reads and unsubscription straight to the client service. The JSON actions catch every
 * exception and return a success flag with either the data or the exception message.
 */
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Domain.OpcUa.Client.OpcUaClientService;
using Norlerex.Domain.OpcUa.Client.OpcUaClientService.Model;
using Norlerex.Smart.Services.Hardware.Internal.WebsocketAuth;
using Norlerex.Smart.Services.Hardware.Procedure.Overview;
using Norlerex.Smart.Services.Hardware.Procedure.Overview.Client.SubscriptionHandler;
using Norlerex.Smart.Services.Hardware.Procedure.Overview.Model;
using Norlerex.Smart.Services.Hardware.Procedure.Security;
using Norlerex.Smart.Services.Hardware.Procedure.Settings;
using Norlerex.Smart.Services.Infrastructure.NetworkHelpers;
using Norlerex.Smart.Website.Infrastructure.Alerts;
using Microsoft.AspNetCore.Mvc;
using System.Text.Json;
using System.Text.Json.Serialization;
namespace Norlerex.Smart.Website.Areas.Procedure.OverallView;

public sealed class OverallViewController : ProcedureBaseController
{
    /// <summary>
    /// Node names are matched case-insensitively on input and written in camelCase; the constructor
    /// adds string enum output.
    /// </summary>
    private readonly JsonSerializerOptions JsonSerializerOptions = new() { PropertyNameCaseInsensitive = true, PropertyNamingPolicy = JsonNamingPolicy.CamelCase };

    private readonly IWebsocketAuthService WebsocketAuthService;
    private readonly IOpcUaServerService OpcUaServerService;
    private readonly IProcedureSettingsService ProcedureSettingsService;
    private readonly IOpcUaClientService OpcUaClientService;
    private readonly IProcedureSecurityService ProcedureSecurityService;
    private readonly ITranslationService TranslationService;
    private readonly ISubscriptionHandler SubscriptionHandler;

    public OverallViewController(IWebsocketAuthService websocketAuthService, IOpcUaServerService opcUaServerService, IProcedureSettingsService procedureSettingsService, IOpcUaClientService opcUaClientService, IProcedureSecurityService procedureSecurityService, ITranslationService translationService, ISubscriptionHandler subscriptionHandler)
    {
        WebsocketAuthService = websocketAuthService;
        OpcUaServerService = opcUaServerService;
        ProcedureSettingsService = procedureSettingsService;
        OpcUaClientService = opcUaClientService;
        ProcedureSecurityService = procedureSecurityService;
        TranslationService = translationService;
        SubscriptionHandler = subscriptionHandler;
        JsonSerializerOptions.Converters.Add(new JsonStringEnumConverter());
    }

    public async Task<ActionResult> Index()
    {
        try
        {
            OverallViewViewModel viewModel = await FillViewModel();

            return View("Index", viewModel);
        }
        catch (Exception e)
        {
            // On failure the view is rendered without a model, carrying the exception as an alert.
            return View("Index").WithFailure(TranslationService, e);
        }
    }

    public async Task<IActionResult> BrowseNodes()
    {
        try
        {
            OverallViewViewModel result = await FillViewModel();
            // If the server is not started, NodeTree is still null; if browsing failed, it is
            // empty. Either way this line throws, and the catch returns success false.
            result.NodeTree[0].Expanded = true;

            // The tree is serialized into a string inside the JSON response, so the caller has to
            // parse result a second time.
            return Json(new
            {
                success = true,
                result = JsonSerializer.Serialize(result.NodeTree, JsonSerializerOptions)
            });
        }
        catch (Exception e)
        {
            return Json(new
            {
                success = false,
                result = e.Message
            });
        }
    }

    public IActionResult UnsubscribeFromEvent([FromBody] SubscribePostModel model)
    {
        try
        {
            // The node id is echoed back so the caller can tell which unsubscription succeeded.
            OpcUaClientService.Unsubscribe(model.NodeId, model.EventTypeIdToFilter);

            return Json(new
            {
                success = true,
                result = model.NodeId
            });
        }
        catch (Exception e)
        {
            return Json(new
            {
                success = false,
                result = e.Message
            });
        }
    }

    private async Task<OverallViewViewModel> FillViewModel()
    {
        OverallViewViewModel viewModel = await GenerateGeneralViewModel();

        // This must run before StartClientAndBrowseNodes, because it sets the PortNumber that the
        // endpoint URL uses.
        OpcUaStateInfo serverStateInfo = await GetServerStateInfo(viewModel);

        // When the server is not started, NodeTree stays null and ClientIsConnected stays false.
        if(serverStateInfo.IsStarted)
        {
            try
            {
                // Any connect or browse failure is swallowed here, leaving an empty tree and a
                // disconnected flag so the page can still render.
                await StartClientAndBrowseNodes(viewModel);
            }
            catch(Exception)
            {
                viewModel.NodeTree = new();
                viewModel.ClientIsConnected = false;
            }
        }

        return viewModel;
    }

    private async Task StartClientAndBrowseNodes(OverallViewViewModel viewModel)
    {
        Smart.Services.Hardware.Procedure.Security.Model.ProcedureSecurity securitySettings = await ProcedureSecurityService.GetProcedureSecurity();

        OpcUaClientService.StartClient($"opc.tcp://{viewModel.IpAddress}:{viewModel.PortNumber}", securitySettings.ToServerSecuritySettings());

        // If the client did not connect, the view model is left unchanged and NodeTree remains
        // null.
        if(OpcUaClientService.IsConnected)
        {
            List<OpcNodeInfoModel> nodeInfoModelList = OpcUaClientService.BrowseNode("ns=2;s=NORLEREX Smart");
            // First() throws when browsing returns no nodes; FillViewModel catches that as a
            // failed browse.
            nodeInfoModelList.First().Expanded = true;
            nodeInfoModelList.ForEach(x => x.RecursiveSort());

            // Each subtree is sorted by RecursiveSort, then the top level is ordered by Name.
            viewModel.NodeTree = nodeInfoModelList.OrderBy(x => x.Name).ToList();
            viewModel.ClientIsConnected = OpcUaClientService.IsConnected;
        }
    }

    private async Task<OpcUaStateInfo> GetServerStateInfo(OverallViewViewModel viewModel)
    {
        OpcUaStateInfo serverStateInfo = await OpcUaServerService.GetStateInfo();
        viewModel.IsServerRunning = serverStateInfo.IsStarted;

        Smart.Services.Hardware.Procedure.Settings.Model.ProcedureSetting procedureSettings = await ProcedureSettingsService.GetProcedureSetting();
        viewModel.PortNumber = procedureSettings.ServerPort;
        return serverStateInfo;
    }

    /// <summary>
    /// Each call asks WebsocketAuthService for a new token, so every page load or tree refresh
    /// issues a fresh one.
    /// </summary>
    private async Task<OverallViewViewModel> GenerateGeneralViewModel() => new()
    {
        IpAddress = NetworkHelper.GetIpAddress(),
        AuthToken = await WebsocketAuthService.CreateANewToken()
    };

    public IActionResult ReadMethodNode([FromBody] MethodPostModel model)
    {
        try
        {
            // Whatever the client service returns is passed to the caller unchanged as result.
            object? response = OpcUaClientService.ReadMethodNode(model.OwnerNodeId, model.MethodNodeId, model.InputParams);
            return Json(new
            {
                success = true,
                result = response
            });
        }
        catch(Exception e)
        {
            return Json(new
            {
                success = false,
                result = e.Message
            });
        }
    }

    /// <summary>
    /// The body is a bare JSON string holding the node id, which is echoed back beside the value.
    /// </summary>
    public IActionResult ReadVariableValue([FromBody] string nodeId)
    {
        try
        {
            object? value = OpcUaClientService.ReadNodeValue(nodeId);

            return Json(new
            {
                success = true,
                nodeId,
                value
            });
        }
        catch(Exception e)
        {
            return Json(new
            {
                success = false,
                result = e.Message
            });
        }
    }

    public IActionResult ReadFile([FromBody] string nodeId)
    {
        try
        {
            byte[] value = OpcUaClientService.ReadFile(nodeId);
            // The file bytes are Base64-encoded so they fit in a JSON string.
            string encodeData = Convert.ToBase64String(value);

            // The parent node id is made by removing ".File", for example "ns=2;s=Recipe.File"
            // becomes "ns=2;s=Recipe". Its value is returned as xmlSchemaData.
            string parentNodeId = nodeId.Replace(".File", "", StringComparison.InvariantCulture);
            object? parentNodeValue = OpcUaClientService.ReadNodeValue(parentNodeId);

            return Json(new
            {
                success = true,
                encodedData = encodeData,
                xmlSchemaData = parentNodeValue
            });
        }
        catch(Exception e)
        {
            return Json(new
            {
                success = false,
                result = e.Message
            });
        }
    }
}
