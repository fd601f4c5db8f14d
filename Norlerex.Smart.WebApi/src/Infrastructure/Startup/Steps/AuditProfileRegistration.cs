/*
 * Resolves the audit-creation service once and hands it to five audit profiles (general settings,
 * security settings, procedure security, procedure settings and users), then has each register its
 * audits in that order. The work is synchronous, so Execute returns an already completed task.
 */
using Norlerex.Smart.WebApi.Domain.Audit.Storage.Create;
using Norlerex.Smart.WebApi.Domain.Procedure.Security.Storage.Configuration;
using Norlerex.Smart.WebApi.Domain.Procedure.Settings.Storage.Configuration;
using Norlerex.Smart.WebApi.Domain.Settings.GeneralSettings.Storage.Configuration;
using Norlerex.Smart.WebApi.Domain.Settings.Security.Storage.Configuration;
using Norlerex.Smart.WebApi.Domain.Settings.Users.Storage.Configuration;

namespace Norlerex.Smart.WebApi.Infrastructure.Startup.Steps;

public sealed class AuditProfileRegistration : IAsyncStartupStep {
    public IServiceProvider ServiceProvider { get; }
    public int StepNumber { get => 300; }
    public IApplicationBuilder AppBuilder { get; set; }

    public AuditProfileRegistration(IServiceProvider serviceProvider) {
        ServiceProvider = serviceProvider;
    }

    public Task Execute() {
        // GetService, unlike GetRequiredService, yields null when nothing is registered for
        // IAuditCreation, and that value is passed to every profile.
        var creation = ServiceProvider.GetService<IAuditCreation>();
        var profiles = AuditProfiles(creation);

        foreach (var profile in profiles) {
            profile.RegisterAudits();
        }

        return Task.CompletedTask;
    }

    private static List<IAuditProfile> AuditProfiles(IAuditCreation creation) {
        // Capacity 10 is only a starting size; five profiles are added.
        var profiles = new List<IAuditProfile>(10);
        profiles.Add(new GeneralSettingsAudit(creation));
        profiles.Add(new SecuritySettingsAudit(creation));
        profiles.Add(new ProcedureSecurityAudit(creation));
        profiles.Add(new ProcedureSettingsAudit(creation));
        profiles.Add(new UserAudit(creation));

        return profiles;
    }
}
