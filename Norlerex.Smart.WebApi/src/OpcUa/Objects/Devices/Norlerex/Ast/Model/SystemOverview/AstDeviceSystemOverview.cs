using Norlerex.Ablaufsteuerung.Services.Infrastructure.Configuration;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Smart.WebApi.OpcUa.Objects.Devices.Norlerex.Ast.Model.SystemOverview.SystemData;
using Norlerex.Smart.WebApi.OpcUa.Objects.Devices.Norlerex.Ast.Model.SystemOverview.ToolData;

namespace Norlerex.Smart.WebApi.OpcUa.Objects.Devices.Norlerex.Ast.Model.SystemOverview;

/// <summary>
/// Groups the system data and tool data services for one device; both use the same gateway and
/// configuration.
/// </summary>
public class AstDeviceSystemOverview
{
    /// <summary>
    /// Initializes a new instance of the <see cref="AstDeviceSystemOverview"/> class.
    /// </summary>
    /// <param name="readableApiGateway">An instance of <see cref="IReadableApiGateway"/></param>
    /// <param name="configuration">An instance of <see cref="IConfigurationService"/></param>
    public AstDeviceSystemOverview(IReadableApiGateway? readableApiGateway, IConfigurationService? configuration)
    {
        SystemData = new SystemDataServiceSmart(readableApiGateway, configuration);
        ToolData = new ToolDataServiceSmart(readableApiGateway, configuration);
    }

    /// <summary>
    /// Property to access <see cref="SystemData" />
    /// </summary>
    public SystemDataServiceSmart SystemData { get; }

    /// <summary>
    /// Property to access <see cref="ToolData" />
    /// </summary>
    public ToolDataServiceSmart ToolData { get; }
}
