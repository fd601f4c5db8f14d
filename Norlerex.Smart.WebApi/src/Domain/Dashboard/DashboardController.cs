/*
 * Serves one dashboard endpoint that gathers system data, counts of extension modules and recent
 * system message counts into a DashboardContent. Get fills that object step by step.
 * GetModuleCount and SetSystemMessagesCount each write their own fields into the same instance
 * before it is returned.
 */
using Norlerex.Core.Base.Utilitites.DateAndTime.DateTimeProvider;
using Norlerex.Smart.Services.Hardware.Dashboard.Model;
using Norlerex.Smart.Services.Hardware.Internal.ActivatableModules.Model;
using Norlerex.Smart.WebApi.Domain.Internal.ActivatableModules.Storage;
using Norlerex.Smart.WebApi.Domain.SystemOverview.Messages.Storage;
using Norlerex.Smart.WebApi.Domain.SystemOverview.SystemData.Storage;

using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Smart.WebApi.Domain.Dashboard;

public sealed class DashboardController : ControllerBase
{
    private readonly IActivatableModulesDb ActivatableModules;
    private readonly ISystemMessageServiceDb SystemMessageServiceDb;
    private readonly ISystemDataDb SystemData;
    private readonly IDateTimeProvider DateTimeProvider;

    public DashboardController(IActivatableModulesDb activatableModules, ISystemMessageServiceDb systemMessageServiceDb,
        ISystemDataDb systemData, IDateTimeProvider dateTimeProvider)
    {
        ActivatableModules = activatableModules;
        SystemMessageServiceDb = systemMessageServiceDb;
        SystemData = systemData;
        DateTimeProvider = dateTimeProvider;
    }

    [Route("/api/v1.0/dashboard")]
    public IActionResult Get()
    {
        var modules = ActivatableModules.GetAll();
        var returnValue = new DashboardContent();
        returnValue.SystemData = SystemData.GetItems();
        // The counters are incremented on returnValue, so the totals build on the values a freshly
        // created DashboardContent holds.
        GetModuleCount(returnValue, modules);

        SetSystemMessagesCount(returnValue);

        return Ok(returnValue);
    }

    private void SetSystemMessagesCount(DashboardContent returnValue)
    {
        // Date drops the time of day, so the count for today starts at midnight of the provider's
        // current day.
        var today = DateTimeProvider.CurrentDateTime.Date;
        // Seven days before that midnight: if now is Friday 15:00, today is Friday 00:00 and this
        // is the previous Friday 00:00, so this window also spans today.
        var lastSevenDays = today.AddDays(-7);
        returnValue.SystemMessagesToday = SystemMessageServiceDb.MessageCountSince(today);
        returnValue.SystemMessagesLastSevenDays = SystemMessageServiceDb.MessageCountSince(lastSevenDays);
    }

    /// <summary>
    /// Only Activatable modules count as extensions; TotalAvailableExtensions counts them and
    /// InstalledExtensions counts those licensed.
    /// </summary>
    private static void GetModuleCount(DashboardContent returnValue, List<ActivatableModule> allModules)
    {
        foreach (var module in allModules)
        {
            if (module.Category != ActivatableModuleCategory.Activatable)
            {
                continue;
            }

            returnValue.TotalAvailableExtensions++;

            if (module.IsLicenced)
            {
                returnValue.InstalledExtensions++;
            }
        }
    }
}
