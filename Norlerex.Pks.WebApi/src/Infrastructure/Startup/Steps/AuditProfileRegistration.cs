/*
 * Registers audits for a set of settings areas during startup. Execute resolves one IAuditCreation
 * from the service provider. AuditProfiles passes that same instance to each of eleven audit
 * profiles, and Execute then calls RegisterAudits on each profile in list order. The work is
 * synchronous, and Execute returns an already completed task.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Norlerex.Pks.WebApi.Domain.Audit.Storage.Create;
using Norlerex.Pks.WebApi.Domain.Sequences.Storage.Configuration;
using Norlerex.Pks.WebApi.Domain.Settings.Ast.Storage.Configuration;
using Norlerex.Pks.WebApi.Domain.Settings.Barcode.Storage.Configuration;
using Norlerex.Pks.WebApi.Domain.Settings.DateTime.Storage.Configuration;
using Norlerex.Pks.WebApi.Domain.Settings.GeneralSettings.Storage.Configuration;
using Norlerex.Pks.WebApi.Domain.Settings.Industry40.Mqtt.Storage.Configuration;
using Norlerex.Pks.WebApi.Domain.Settings.Industry40.Webhook.Storage.Configuration;
using Norlerex.Pks.WebApi.Domain.Settings.Network;
using Norlerex.Pks.WebApi.Domain.Settings.Security.Storage.Configuration;
using Norlerex.Pks.WebApi.Domain.Settings.SequenceSettings.Storage.Configuration;
using Norlerex.Pks.WebApi.Domain.Settings.Users.Storage.Configuration;
using Norlerex.Pks.WebApi.Infrastructure.Startup.Steps;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;

namespace Norlerex.Pks.WebApi.Infrastructure.Startup.Steps
{
    public sealed class AuditProfileRegistration : IAsyncStartupStep
    {
        public IServiceProvider ServiceProvider { get; }

        public AuditProfileRegistration(IServiceProvider serviceProvider)
        {
            ServiceProvider = serviceProvider;
        }

        public int StepNumber { get { return 300; } }

        public IApplicationBuilder AppBuilder { get; set; }

        public Task Execute()
        {
            // The creation service is resolved once and shared, so every profile registers against
            // the same instance.
            var creation = ServiceProvider.GetService<IAuditCreation>();

            var profiles = AuditProfiles(creation);

            foreach (var profile in profiles)
            {
                // Profiles register one after another in the order they were added. An exception
                // from one profile ends the loop, so the profiles after it are not registered and
                // the exception leaves Execute.
                profile.RegisterAudits();
            }

            return Task.CompletedTask;
        }

        private static List<IAuditProfile> AuditProfiles(IAuditCreation creation)
        {
            // To audit another settings area, add a profile to this list; each profile is given
            // the same creation object.
            var profiles = new List<IAuditProfile>(10);

            profiles.Add(new MqttSettingAudit(creation));
            profiles.Add(new WebhookSettingAudit(creation));
            profiles.Add(new GeneralSettingsAudit(creation));
            profiles.Add(new SequenceSettingsAudit(creation));
            profiles.Add(new DateTimeAudit(creation));
            profiles.Add(new NetworkAudit(creation));
            profiles.Add(new SecuritySettingsAudit(creation));
            profiles.Add(new UserAudit(creation));
            profiles.Add(new SequencesAudit(creation));  
            profiles.Add(new BarcodeAudit(creation));
            profiles.Add(new AstSettingAudit(creation));

            return profiles;
        }
    }
}
