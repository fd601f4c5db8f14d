/*
 * Reads the security settings through their database service at startup. Its StepNumber, 300, is
 * the same as that of the audit registration step.
 */
using System;
using System.Threading.Tasks;
using Norlerex.Pks.WebApi.Domain.Settings.Security.Storage;
using Microsoft.AspNetCore.Builder;

namespace Norlerex.Pks.WebApi.Infrastructure.Startup.Steps
{
    public class LoadSecuritySettings : IAsyncStartupStep
    {
        private readonly IServiceProvider ServiceProvider;

        public int StepNumber { get { return 300; } }

        public IApplicationBuilder AppBuilder { get; set; }

        public LoadSecuritySettings(IServiceProvider serviceProvider)
        {
            ServiceProvider = serviceProvider;
        }

        public virtual Task Execute()
        {
            var settingsService = (ISecuritySettingsServiceDb)ServiceProvider.GetService(typeof(ISecuritySettingsServiceDb));
            // The result is discarded, so any effect comes from Get itself.
            settingsService.Get();

            return Task.CompletedTask;
        }
    }
}
