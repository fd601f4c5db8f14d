/*
 * Adds services to an IServiceCollection and exposes an integer StepNumber.
 */
using Microsoft.Extensions.DependencyInjection;

namespace Norlerex.Mvc.Core.Startup.ServiceRegistration
{
    public interface IServiceRegistration
    {
        int StepNumber { get; }

        void Register(IServiceCollection services);
    }
}
