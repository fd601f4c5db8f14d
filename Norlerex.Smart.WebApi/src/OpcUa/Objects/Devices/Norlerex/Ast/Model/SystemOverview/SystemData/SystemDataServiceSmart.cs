/*
 * Reads the system data list of an AST device through a read gateway and answers lookups on it.
 * Every public method calls LoadSystemDataList, which sends a fresh GET to
 * ConfigurationService.SystemDataUri. On success it returns the array; otherwise it throws
 * GatewayFailedException carrying the status code and failure content. Nothing is cached, so a
 * count and a following index lookup are two separate requests and can see different lists if the
 * device data changes in between.
 */
using Norlerex.Ablaufsteuerung.Services.Hardware.SystemOverview.SystemData.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Configuration;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Exceptions;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Norlerex.Smart.WebApi.OpcUa.Objects.Devices.Norlerex.Ast.Model.SystemOverview.SystemData;

public class SystemDataServiceSmart
{
    private readonly IReadableApiGateway? Gateway;
    private readonly IConfigurationService? ConfigurationService;

    /// <summary>
    /// Initializes a new instance of the <see cref="SystemDataServiceSmart"/> class.
    /// </summary>
    /// <param name="gateway">An instance of <see cref="IReadableApiGateway"/></param>
    /// <param name="configurationService">An instance of <see cref="IConfigurationService"/></param>
    public SystemDataServiceSmart(IReadableApiGateway? gateway, IConfigurationService? configurationService)
    {
        Gateway = gateway;
        ConfigurationService = configurationService;
    }

    private async Task<SystemDataItem[]?> LoadSystemDataList()
    {
        var result = await Gateway.GetAsync<SystemDataItem[], ErrorFailedDescription>(ConfigurationService.SystemDataUri);

        if (result.Succeeded) return result.SuccessContent;

        throw new GatewayFailedException(result.StatusCode, result.FailureContent);
    }

    public async Task<string> SystemDataItemByKey(string key)
    {
        var systemDataList = await LoadSystemDataList();

        // Keys are matched with ordinal, case-sensitive string equality. With duplicate keys the
        // first in list order wins, and when nothing matches a KeyNotFoundException is raised.
        var systemDataItem = systemDataList.FirstOrDefault(x => x.Key == key);

        if (systemDataItem == null) throw new KeyNotFoundException($"SystemDataItem with key '{key}' could not be found.");

        return systemDataItem.Value;
    }

    public async Task<int> SystemDataItemsCount()
    {
        var systemDataList = await LoadSystemDataList();

        return systemDataList.Length;
    }

    public async Task<string> SystemDataItemKeyByIndex(int index)
    {
        var systemDataList = await LoadSystemDataList();

        // A negative index, or one at or past the length, throws IndexOutOfRangeException; with
        // three items the valid indexes are 0 to 2.
        return systemDataList[index].Key;
    }

    public async Task<string[]> SystemDataItemKeys()
    {
        var systemDataList = await LoadSystemDataList();
        // Keys come back in the order the gateway returned the items, including any duplicates.
        var result = systemDataList.Select(x => x.Key);

        return result.ToArray();
    }
}
