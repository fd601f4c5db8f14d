/*
 * Registration step 999 that registers IStaticProcess, which starts real OS processes, and the
 * global hook factory, both as single shared instances.
 */
using Norlerex.Mvc.Core.Startup.ServiceRegistration;
using Norlerex.Smart.WebApi.Infrastructure.OperatingSystem.Process;
using Norlerex.Smart.WebApi.OpcUa.Objects.Local.MouseFunctions.SimpleGlobalHookFactory;
using Microsoft.Extensions.DependencyInjection;


namespace Norlerex.Smart.WebApi.Infrastructure.Startup.Registrations.OpcUa.Objects;

public class LocalRegistrations : IServiceRegistration
{
    public int StepNumber => 999;

    public void Register(IServiceCollection services)
    {
        services.AddSingleton<IStaticProcess, StaticProcess>();
        services.AddSingleton<ISimpleGlobalHookFactory, SimpleGlobalHookFactory>();
    }
}
