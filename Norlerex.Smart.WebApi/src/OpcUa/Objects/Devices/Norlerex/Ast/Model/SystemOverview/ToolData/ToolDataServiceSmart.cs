/*
 * Reads the tool data list of an AST device through a read gateway and answers key, count and
 * index lookups on it. Each public method starts with LoadToolDataList, which sends a fresh GET to
 * ConfigurationService.ToolDataUri. On success it returns the array; otherwise it throws
 * GatewayFailedException with the status code and failure content. Since no result is kept between
 * calls, ToolDataItemsCount followed by ToolDataItemKeyByIndex makes two requests that may see
 * different lists.
 */
using Norlerex.Ablaufsteuerung.Services.Hardware.SystemOverview.ToolData.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Configuration;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Exceptions;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Norlerex.Smart.WebApi.OpcUa.Objects.Devices.Norlerex.Ast.Model.SystemOverview.ToolData;

public class ToolDataServiceSmart
{
    private readonly IReadableApiGateway? ReadGateway;
    private readonly IConfigurationService? ConfigurationService;

    /// <summary>
    /// Initializes a new instance of the <see cref="ToolDataServiceSmart"/> class.
    /// </summary>
    /// <param name="readGateway">An instance of <see cref="IReadableApiGateway"/></param>
    /// <param name="configurationService">An instance of <see cref="IConfigurationService"/></param>
    public ToolDataServiceSmart(IReadableApiGateway? readGateway, IConfigurationService? configurationService)
    {
        ReadGateway = readGateway;
        ConfigurationService = configurationService;
    }

    private async Task<ToolDataItem[]> LoadToolDataList()
    {
        var result = await ReadGateway.GetAsync<ToolDataItem[], ErrorFailedDescription>(ConfigurationService.ToolDataUri);

        if (result.Succeeded) return result.SuccessContent;

        throw new GatewayFailedException(result.StatusCode, result.FailureContent);
    }

    public async Task<string> ToolDataItemByKey(string key)
    {
        var toolDataList = await LoadToolDataList();

        // The comparison is ordinal and case-sensitive. For duplicate keys the earliest item is
        // used, and a missing key raises KeyNotFoundException.
        var toolDataItem = toolDataList.FirstOrDefault(x => x.Key == key);

        if (toolDataItem == null) throw new KeyNotFoundException($"ToolDataItem with key '{key}' could not be found.");

        return toolDataItem.Value;
    }

    public async Task<int> ToolDataItemsCount()
    {
        var toolDataList = await LoadToolDataList();

        return toolDataList.Length;
    }

    public async Task<string> ToolDataItemKeyByIndex(int index)
    {
        var toolDataList = await LoadToolDataList();

        // An index outside 0 to Length − 1 throws IndexOutOfRangeException; for example, with five
        // items an index of 5 fails.
        return toolDataList[index].Key;
    }

    public async Task<string[]> ToolDataItemKeys()
    {
        var toolDataList = await LoadToolDataList();
        // Keys are returned in the gateway's order, and duplicates are kept.
        var result = toolDataList.Select(x => x.Key);

        return result.ToArray();
    }
}
