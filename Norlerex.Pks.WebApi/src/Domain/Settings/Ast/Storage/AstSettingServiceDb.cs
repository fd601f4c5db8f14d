/*
 * Reads and writes the AST setting row and keeps the last read or saved object in a static
 * property, so every instance and the static GetCurrentSettings share one cached value. Save
 * writes to the table, replaces the cache and publishes a change event.
 */
using Norlerex.Core.Base.Crosscutting.Events;
using Norlerex.Pks.WebApi.Domain.Settings.Ast.Events;
using Norlerex.Pks.WebApi.Infrastructure.Database.Access;

namespace Norlerex.Pks.WebApi.Domain.Settings.Ast.Storage
{
    public sealed class AstSettingServiceDb : IAstSettingServiceDb
    {
        private readonly IEventPublisher EventPublisher;
        private readonly IDataAccess DataAccess;

        public AstSettingServiceDb(IEventPublisher eventPublisher, IDataAccess dataAccess)
        {
            EventPublisher = eventPublisher;
            DataAccess = dataAccess;
        }

        public AstSettingDb Get()
        {
            // Once a value is cached the database is not read again; if the query returns null the
            // cache stays empty, so the next call queries again.
            if(AstSettingDb != null)
                return AstSettingDb;
            
            AstSettingDb = DataAccess.FirstOrDefault<AstSettingDb>("Select * from AstSettingDb LIMIT 1", null);
            return AstSettingDb;
        }

        public void Save(AstSettingDb model)
        {
            DataAccess.Execute("Update AstSettingDb set IsEnabled = @IsEnabled, RemoteAddress = @RemoteAddress, DeviceType = @DeviceType, StrategyOnConnectionFailure = @StrategyOnConnectionFailure ", 
                new
                {
                    model.IsEnabled,
                    model.RemoteAddress,
                    model.DeviceType,
                    model.StrategyOnConnectionFailure,
                    model.AstSettingId
                });
            AstSettingDb = model;
            // The event is published after the cache is updated, so handlers that call
            // GetCurrentSettings see the new values.
            EventPublisher.Publish(new AstSettingChangedEvent(model));
        }

        private static AstSettingDb AstSettingDb { get; set; }

        public static AstSettingDb GetCurrentSettings()
        {
            return AstSettingDb;
        }
    }
}
