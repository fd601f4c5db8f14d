/*
 * Reads and updates the one procedure settings row, holding it in a static field shared by every
 * instance. Each save also publishes a change event.
 */
using Norlerex.Core.Base.Crosscutting.Events;
using Norlerex.Smart.WebApi.Domain.Procedure.Settings.Storage.Events;
using Norlerex.Smart.WebApi.Infrastructure.Database.Access;

namespace Norlerex.Smart.WebApi.Domain.Procedure.Settings.Storage.Services;

public sealed class ProcedureSettingsServiceDb : IProcedureSettingsServiceDb
{
    private readonly IDataAccess DataAccess;
    private readonly IEventPublisher EventPublisher;

    /// <summary>
    /// Static, so the cached row outlives each service instance. GetProcedureSettings fills it on
    /// first use and SaveProcedureSettings replaces it.
    /// </summary>
    private static ProcedureSettingDb InDatabaseItem;

    public ProcedureSettingsServiceDb(IEventPublisher eventPublisher, IDataAccess dataAccess)
    {
        EventPublisher = eventPublisher;
        DataAccess = dataAccess;
    }

    public ProcedureSettingDb GetProcedureSettings()
    {
        if (InDatabaseItem != null) return InDatabaseItem;

        // A null result leaves the cache empty, so the query runs again on the next call.
        InDatabaseItem = DataAccess.FirstOrDefault<ProcedureSettingDb>("SELECT * FROM ProcedureSettingsDb LIMIT 1");

        return InDatabaseItem;
    }

    public void SaveProcedureSettings(ProcedureSettingDb procedureSettingsDb)
    {
        var updateSql =
            "UPDATE ProcedureSettingsDb " +
            "SET AutoStartServer = @AutoStartServer, ServerPort = @ServerPort, IpAddressOrHostname = @IpAddressOrHostname " +
            "WHERE ProcedureSettingId = @ProcedureSettingId";

        DataAccess.Execute(updateSql, new
        {
            procedureSettingsDb.AutoStartServer,
            procedureSettingsDb.ServerPort,
            procedureSettingsDb.IpAddressOrHostname,
            procedureSettingsDb.ProcedureSettingId
        });
        // The cache is updated only after Execute returns. The same object is then published, so
        // subscribers see exactly the saved values.
        InDatabaseItem = procedureSettingsDb;
        var procedureSettingChangedEvent = new ProcedureSettingsChangedEvent(procedureSettingsDb);
        EventPublisher.Publish(procedureSettingChangedEvent);
    }
}
