/*
 * Returns the current list of system data items from storage.
 */
using Norlerex.Smart.Services.Hardware.SystemOverview.SystemData.Model;

namespace Norlerex.Smart.WebApi.Domain.SystemOverview.SystemData.Storage;

public interface ISystemDataDb
{
    List<SystemDataItem> GetItems();
}
