/*
 * Read-only storage contract that returns the system data items as a list.
 */
using Norlerex.Pks.Services.Hardware.SystemOverview.SystemData.Model;
using System.Collections.Generic;

namespace Norlerex.Pks.WebApi.Domain.SystemOverview.SystemData.Storage
{
    public interface ISystemDataDb
    {
        List<SystemDataItem> GetItems();
    }
}
