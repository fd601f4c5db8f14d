// The audit classes, the resource reader, the licence-key file helpers and the dashboard controller stand
// only in the Smart WebApi (022); the project file compiles those files into this API. The names they import
// are pointed at the PKS types here, and the PKS code reaches them under their own names.
global using AuditTrail = Norlerex.Smart.WebApi.Domain.Audit.Storage.AuditTrail;
global using AuditCreation = Norlerex.Smart.WebApi.Domain.Audit.Storage.Create.AuditCreation;
global using QueryAuditsHistory = Norlerex.Smart.WebApi.Domain.Audit.Storage.Query.QueryAuditsHistory;
global using WebApiResources = Norlerex.Smart.WebApi.Resources.WebApiResources;
global using ActivationKeyFileComposer = Norlerex.Smart.WebApi.Domain.Internal.ActivatableModules.Api.Infrastructure.ActivationKeyFileComposer;
global using ShutoffKeyFileComposer = Norlerex.Smart.WebApi.Domain.Internal.ActivatableModules.Api.Infrastructure.ShutoffKeyFileComposer;
global using ActivationRequestAppLicenseReader = Norlerex.Smart.WebApi.Domain.Internal.ActivatableModules.Api.Infrastructure.ActivationRequestAppLicenseReader;
global using IAuditCreation = Norlerex.Pks.WebApi.Domain.Audit.Storage.Create.IAuditCreation;
global using IQueryAuditsHistory = Norlerex.Pks.WebApi.Domain.Audit.Storage.Query.IQueryAuditsHistory;
global using IDataAccess = Norlerex.Pks.WebApi.Infrastructure.Database.Access.IDataAccess;
global using AuditChangeSet = Norlerex.Pks.Services.Hardware.Audit.Model.AuditChangeSet;
global using AuditChangeSetItem = Norlerex.Pks.Services.Hardware.Audit.Model.AuditChangeSetItem;
global using ActivatableModule = Norlerex.Pks.Services.Hardware.Internal.ActivatableModules.Model.ActivatableModule;
global using ActivationRequest = Norlerex.Pks.Services.Hardware.Internal.Activation.Model.ActivationRequest;
global using RequestKeyFile = Norlerex.Pks.Services.Hardware.Internal.Activation.Model.RequestKeyFile;
global using ReleaseKeyFile = Norlerex.Pks.Services.Hardware.Internal.DeActivation.Model.ReleaseKeyFile;
global using ActivatableModuleCategory = Norlerex.Pks.Services.Hardware.Internal.ActivatableModules.Model.ActivatableModuleCategory;
global using DashboardContent = Norlerex.Pks.Services.Hardware.Dashboard.Model.DashboardContent;
global using IActivatableModulesDb = Norlerex.Pks.WebApi.Domain.Internal.ActivatableModules.Storage.IActivatableModulesDb;
global using ISystemMessageServiceDb = Norlerex.Pks.WebApi.Domain.SystemOverview.Messages.Storage.ISystemMessageServiceDb;
global using ISystemDataDb = Norlerex.Pks.WebApi.Domain.SystemOverview.SystemData.Storage.ISystemDataDb;

namespace Norlerex.Smart.WebApi.Infrastructure.Extensions
{
    internal static class StringExtensions
    {
        public static string RemoveDbSuffix(this string theString) => Norlerex.Pks.WebApi.Infrastructure.Extensions.StringExtensions.RemoveDbSuffix(theString);
    }
}

namespace Norlerex.Smart.WebApi.Infrastructure.Database.Access { }
namespace Norlerex.Smart.Services.Hardware.Audit.Model { }
namespace Norlerex.Smart.Services.Hardware.Internal.Activation.Model { }
namespace Norlerex.Smart.Services.Hardware.Internal.ActivatableModules.Model { }
namespace Norlerex.Smart.Services.Hardware.Internal.DeActivation.Model { }
namespace Norlerex.Smart.Services.Hardware.Dashboard.Model { }
namespace Norlerex.Smart.WebApi.Domain.Internal.ActivatableModules.Storage { }
namespace Norlerex.Smart.WebApi.Domain.SystemOverview.Messages.Storage { }
namespace Norlerex.Smart.WebApi.Domain.SystemOverview.SystemData.Storage { }
namespace Norlerex.Pks.WebApi.Domain.Internal.ActivatableModules.Api.Infrastructure { }
