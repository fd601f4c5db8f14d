/*
 * Startup step that switches the process model into StartPartSelectMode and then hands that mode
 * the current sequence settings as a settings-changed event. Every service is resolved from the
 * service provider when Execute runs.
 */
using Norlerex.Pks.WebApi.Domain.Settings.SequenceSettings.Storage.Events;
using Norlerex.Pks.WebApi.Domain.Settings.SequenceSettings.Storage.Services;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model.Process;
using Norlerex.Pks.WebApi.Process.Modes;
using Microsoft.AspNetCore.Builder;
using System;
using System.Threading.Tasks;

namespace Norlerex.Pks.WebApi.Infrastructure.Startup.Steps
{
  public class StartProcess : IAsyncStartupStep
  {
        private readonly IServiceProvider ServiceProvider;

        /// <summary>
        /// Uses the largest possible int as its step number.
        /// </summary>
        public int StepNumber => int.MaxValue;
        public IApplicationBuilder AppBuilder { get; set; }

        public StartProcess(IServiceProvider serviceProvider)
        {
            ServiceProvider = serviceProvider;
        }

        public async Task Execute()
        {
            // GetService returns null for an unregistered type, so ProcessModel,
            // StartPartSelectMode and ISequenceSettingsServiceDb must be registered, or the calls
            // that follow throw.
            var processModel = (ProcessModel)ServiceProvider.GetService(typeof(ProcessModel));
            var serviceType = typeof(StartPartSelectMode);
            // The state change is awaited before the mode receives its settings.
            await processModel.HandleEvent(new ChangeProcessState(serviceType));
            var startPart = (StartPartSelectMode)ServiceProvider.GetService(serviceType);
            var sequenceDb = (ISequenceSettingsServiceDb)ServiceProvider.GetService(typeof(ISequenceSettingsServiceDb));
            var actualSettings = sequenceDb.GetSequenceSetting();
            await startPart.HandleEvent(new SequenceSettingsChangedEvent(actualSettings));
        }
    }
}
