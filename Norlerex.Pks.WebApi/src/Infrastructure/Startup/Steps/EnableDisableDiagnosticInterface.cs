/*
 * At startup, applies the stored diagnostic setting only when it says the vendor diagnostic
 * interface should not be enabled. The record read from the diagnostic settings database service
 * is passed as is to ApplyDiagnosticSetting; when the flag is true, this step changes nothing.
 */
using System;
using System.Threading.Tasks;
using Norlerex.Pks.WebApi.Domain.Internal.Diagnostic.Api;
using Norlerex.Pks.WebApi.Domain.Internal.Diagnostic.Storage.Services;
using Microsoft.AspNetCore.Builder;

namespace Norlerex.Pks.WebApi.Infrastructure.Startup.Steps
{
    public class EnableDisableDiagnosticInterface : IAsyncStartupStep
    {
        private readonly IServiceProvider ServiceProvider;

        public int StepNumber { get { return int.MaxValue - 1;} }

        public IApplicationBuilder AppBuilder { get; set; }

        public EnableDisableDiagnosticInterface(IServiceProvider serviceProvider)
        {
            ServiceProvider = serviceProvider;
        }

        public async Task Execute()
        {
            // GetService returns null for an unregistered type, and nothing here catches the
            // exception that follows.
            var settingsService = (IDiagnosticSettingsServiceDb)ServiceProvider.GetService(typeof(IDiagnosticSettingsServiceDb));
            var databaseItem = settingsService.GetDiagnosticSetting();
            if(databaseItem.ShouldEnableVendorDiagnosticInterface == false)
            {
                var applyDiagnosticSetting = (ApplyDiagnosticSetting)ServiceProvider.GetService(typeof(ApplyDiagnosticSetting));
                applyDiagnosticSetting.Apply(databaseItem);
            }
            
        }
    }
}
