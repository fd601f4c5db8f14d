/*
 * Renders the audit modal content for one settings area. AuditModalContent first asks the
 * activatable modules service whether the "security" module is activated. If it is not, the Index
 * view gets a model with no change sets. Otherwise LoadChangeSets picks the audit query that
 * matches the modal type, converts each returned change set to a view model and assigns the whole
 * list to the model. The model's ChangeSets setter then sorts the entries into today, the last
 * seven days and older. Both outcomes render the Index view; failures from the services are not
 * caught here.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Norlerex.Core.Base.Utilitites.DateAndTime.DateTimeProvider;
using Norlerex.Smart.Services.Hardware.Audit;
using Norlerex.Smart.Services.Hardware.Internal.ActivatableModules;
using System.Collections.Generic;
using Norlerex.Mvc.Core.Extensions.Alerts;
using Norlerex.Smart.Website.Infrastructure.Alerts;

namespace Norlerex.Smart.Website.Areas.Infrastructure.Audit
{
    public sealed class AuditController : InfrastructureBaseController
    {
        #region Fields

        private readonly IAuditService AuditService;
        private readonly IDateTimeProvider DateTimeProvider;
        private readonly IActivatableModulesService ActivatableModulesService;

        #endregion

        #region Constructors

        public AuditController(IAuditService auditService, IDateTimeProvider dateTimeProvider, IActivatableModulesService activatableModulesService)
        {
            this.DateTimeProvider = dateTimeProvider;
            this.ActivatableModulesService = activatableModulesService;
            this.AuditService = auditService;
        }

        #endregion

        #region Methods

        public async Task<IActionResult> AuditModalContent(AuditModalTypes modalType)
        {
            // The date-time provider is handed to the model so the ChangeSets setter can group
            // entries against the current date.
            AuditViewModel auditViewModel = new AuditViewModel(this.DateTimeProvider);
            auditViewModel.IsActivated = await this.ActivatableModulesService.IsActivated("security");

            if (!auditViewModel.IsActivated)
            {
                return View("Index", auditViewModel);
            }
            
            return await LoadChangeSets(modalType, auditViewModel);

        }

        private async Task<IActionResult> LoadChangeSets(AuditModalTypes modalType, AuditViewModel auditViewModel)
        {
            IEnumerable<Services.Hardware.Audit.Model.AuditChangeSet> changeSet;
            // A modal type with no matching case, including an integer outside the enum, gets an
            // empty list. The view then shows no entries instead of failing.
            switch (modalType)
            {
                case AuditModalTypes.UserSettings:
                    changeSet = await this.AuditService.LoadUserSettingsAudit();
                    break;
                case AuditModalTypes.GeneralSettings:
                    changeSet = await this.AuditService.LoadGeneralSettingsAudit();
                    break;
                case AuditModalTypes.SecuritySettings:
                    changeSet = await this.AuditService.LoadSecuritySettingsAudit();
                    break;
                case AuditModalTypes.ProcedureSecurity:
                    changeSet = await this.AuditService.LoadProcedureSecurity();
                    break;
                case AuditModalTypes.ProcedureSettings:
                    changeSet = await this.AuditService.LoadProcedureSettings();
                    break;
                default:
                    changeSet = new List<Services.Hardware.Audit.Model.AuditChangeSet>();
                    break;
            }
            
            List<ChangeSetViewModel> changes = new List<ChangeSetViewModel>();

            foreach (Services.Hardware.Audit.Model.AuditChangeSet change in changeSet)
            {
                ChangeSetViewModel asViewModel = ChangeSetViewModel.ToViewModel(change);
                changes.Add(asViewModel);
            }

            // The list must be assigned in one go. The setter classifies entries into the three
            // age groups only on assignment, so items added to ChangeSets afterwards would not
            // appear in any group.
            auditViewModel.ChangeSets = changes;
            
            return View("Index", auditViewModel);
        }

        #endregion
    }
}
