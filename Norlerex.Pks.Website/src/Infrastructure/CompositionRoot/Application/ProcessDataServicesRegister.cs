/*
 * Registers the final-values service for process data as scoped on the collection passed in, so
 * each request scope gets its own instance.
 */
using Microsoft.Extensions.DependencyInjection;
using Norlerex.Pks.Services.Hardware.ProcessData.FinalValues;

namespace Norlerex.Pks.Website.Infrastructure.CompositionRoot.Application
{
    public sealed class ProcessDataServicesRegister
    {
        private readonly IServiceCollection Services;

        public ProcessDataServicesRegister(IServiceCollection services)
        {
            Services = services;
        }

        public void Register()
        {
            Services.AddScoped<IFinalValuesService, FinalValuesService>();
        }
    }
}
