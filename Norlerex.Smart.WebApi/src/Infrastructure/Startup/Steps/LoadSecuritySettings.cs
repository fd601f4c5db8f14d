/*
 * Calls Get on the security settings database service once at startup and discards the result, so
 * only what Get itself does matters here.
 */
using Norlerex.Smart.WebApi.Domain.Settings.Security.Storage;

namespace Norlerex.Smart.WebApi.Infrastructure.Startup.Steps;

public class LoadSecuritySettings : IAsyncStartupStep {
    private readonly IServiceProvider ServiceProvider;
    public int StepNumber { get => 300; }
    public IApplicationBuilder AppBuilder { get; set; }

    public LoadSecuritySettings(IServiceProvider serviceProvider) {
        ServiceProvider = serviceProvider;
    }

    /// <summary>
    /// Virtual, so a subclass can replace this step's work.
    /// </summary>
    public virtual Task Execute() {
        var securitySettingsServiceDb = (ISecuritySettingsServiceDb) ServiceProvider.GetService(typeof(ISecuritySettingsServiceDb));
        securitySettingsServiceDb.Get();

        return Task.CompletedTask;
    }
}
