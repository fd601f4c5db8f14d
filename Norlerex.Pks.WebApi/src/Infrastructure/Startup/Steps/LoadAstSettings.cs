/*
 * Reads the AST settings through their database service at startup.
 */
using System;
using System.Threading.Tasks;
using Norlerex.Pks.WebApi.Domain.Settings.Ast.Storage;
using Microsoft.AspNetCore.Builder;

namespace Norlerex.Pks.WebApi.Infrastructure.Startup.Steps
{
    public class LoadAstSettings : IAsyncStartupStep
    {
        private readonly IServiceProvider ServiceProvider;

        public int StepNumber { get { return 310; } }

        public IApplicationBuilder AppBuilder { get; set; }

        public LoadAstSettings(IServiceProvider serviceProvider)
        {
            ServiceProvider = serviceProvider;
        }

        /// <summary>
        /// Virtual, so a derived step can replace how the settings are loaded.
        /// </summary>
        public virtual Task Execute()
        {
            var settingsService = (IAstSettingServiceDb)ServiceProvider.GetService(typeof(IAstSettingServiceDb));
            // The returned settings are discarded, so the step has no effect beyond what Get
            // itself does.
            settingsService.Get();

            return Task.CompletedTask;
        }
    }
}
