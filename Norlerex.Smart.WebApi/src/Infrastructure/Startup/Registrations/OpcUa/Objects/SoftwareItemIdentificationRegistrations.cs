/*
 * Registration step 998 for update checks. The checker is created at once from the product version
 * and registered as that instance, while the container builds the executor on first use.
 */
using Norlerex.Mvc.Core.Startup.ServiceRegistration;
using Norlerex.Smart.Infrastructure;
using Norlerex.Smart.WebApi.Infrastructure.Update;
using Norlerex.Update.Client.Check;
using Microsoft.Extensions.DependencyInjection;


namespace Norlerex.Smart.WebApi.Infrastructure.Startup.Registrations.OpcUa.Objects;

public class SoftwareItemIdentificationRegistrations : IServiceRegistration
{
    public int StepNumber => 998;

    public void Register(IServiceCollection services)
    {
        services.AddSingleton<IUpdateChecker>(UpdateCheckerFactory.ForNorlerexSmart(InfrastructureResources.ProductVersion));
        services.AddSingleton<IUpdateCheckExecutor, UpdateCheckExecutor>();
    }
}
