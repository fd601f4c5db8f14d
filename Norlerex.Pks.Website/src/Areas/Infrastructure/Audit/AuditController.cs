/*
 * Serves the audit history modal. AuditModalContent first checks whether the "security" module is
 * activated, and only then does LoadChangeSets run the audit query matching the requested modal
 * type. Each returned AuditChangeSet becomes a ChangeSetViewModel. Assigning the list to
 * AuditViewModel.ChangeSets sorts the entries into today, last seven days and older buckets. Both
 * paths render the same Index view, so the view tells the inactive case apart through IsActivated.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Norlerex.Core.Base.Utilitites.DateAndTime.DateTimeProvider;
using Norlerex.Pks.Services.Hardware.Audit;
using Norlerex.Pks.Services.Hardware.Audit.Model;
using Norlerex.Pks.Services.Hardware.Internal.ActivatableModules;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Pks.Website.Areas.Infrastructure.Audit
{
    public sealed class AuditController : InfrastructureBaseController
    {
        private readonly IAuditService AuditService;
        private readonly IDateTimeProvider DateTimeProvider;
        private readonly IActivatableModulesService ActivatableModulesService;

        public AuditController(IAuditService auditService, IDateTimeProvider dateTimeProvider, IActivatableModulesService activatableModulesService)
        {
            DateTimeProvider = dateTimeProvider;
            ActivatableModulesService = activatableModulesService;
            AuditService = auditService;
        }

        public async Task<IActionResult> AuditModalContent(AuditModalTypes modalType)
        {
            var auditViewModel = new AuditViewModel(DateTimeProvider);

            // When the module is not activated, no audit data is loaded and the view gets the
            // empty ChangeSets list set by the constructor.
            auditViewModel.IsActivated = await ActivatableModulesService.IsActivated("security");
            if (!auditViewModel.IsActivated)
            {
                return View("Index", auditViewModel);
            }

            return await LoadChangeSets(modalType, auditViewModel);
        }

        private async Task<IActionResult> LoadChangeSets(AuditModalTypes modalType, AuditViewModel auditViewModel)
        {
            // Exactly one service call runs per request. A modal type not listed falls to the
            // default arm and produces an empty list, which the view sees through HasAnyEntries
            // being false.
            var changeSet = modalType switch
            {
                AuditModalTypes.UserSettings => await AuditService.LoadUserSettingsAudit(),
                AuditModalTypes.GeneralSettings => await AuditService.LoadGeneralSettingsAudit(),
                AuditModalTypes.DateTimeSettings => await AuditService.LoadDateTimeSettingsAudit(),
                AuditModalTypes.SecuritySettings => await AuditService.LoadSecuritySettingsAudit(),
                AuditModalTypes.MqttSettings => await AuditService.LoadMqttSettingsAudit(),
                AuditModalTypes.NetworkSettings => await AuditService.LoadNetworkAudits(),
                AuditModalTypes.SequenceSettings => await AuditService.LoadSequenceSettingsAudit(),
                AuditModalTypes.Sequences => await AuditService.LoadSequencesAudit(),
                AuditModalTypes.Barcode => await AuditService.LoadBarCodeAudit(),
                AuditModalTypes.AstSettings => await AuditService.LoadAstSettings(),
                AuditModalTypes.WebhookSettings => await AuditService.LoadWebhookSettingsAudit(),
                _ => new List<AuditChangeSet>(),
            };

            var changes = new List<ChangeSetViewModel>();
            foreach (var change in changeSet)
            {
                var asViewModel = ChangeSetViewModel.ToViewModel(change);
                changes.Add(asViewModel);
            }

            // The setter does the date bucketing, so it must be assigned once with the complete
            // list. A second assignment would append to the buckets already filled.
            auditViewModel.ChangeSets = changes;
            return View("Index", auditViewModel);
        }

    }
}
