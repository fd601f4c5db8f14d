/*
 * View model for one audited change set: its timestamp, user, action and parameter changes.
 * ToViewModel builds it from the service change set, converting each item through
 * ChangeSetItemViewModel.
 */
using Norlerex.Smart.Services.Hardware.Audit.Model;
using System;
using System.Collections.Generic;

namespace Norlerex.Smart.Website.Areas.Infrastructure.Audit
{
    public sealed class ChangeSetViewModel
    {
        #region Constructors

        public ChangeSetViewModel()
        {
            // The Guid is generated anew for every instance and does not come from the source
            // data. Converting the same change set twice therefore yields two different Guids.
            this.Guid = System.Guid.NewGuid();
            this.Changes = new List<ChangeSetItemViewModel>();
        }
        #endregion

        #region Properties

        public Guid Guid { get; set; }

        public DateTime Timestamp { get; set; }

        public string UserName { get; set; }

        public string Action { get; set; }

        /// <summary>
        /// Changes is get-only and created in the constructor. Callers add items to this list; they
        /// cannot replace it.
        /// </summary>
        public List<ChangeSetItemViewModel> Changes { get; }
        #endregion

        #region Methods

        public static ChangeSetViewModel ToViewModel(AuditChangeSet auditChangeSet)
        {
            ChangeSetViewModel changeSetViewModel = new ChangeSetViewModel();

            foreach (AuditChangeSetItem change in auditChangeSet.Changes)
            {
                changeSetViewModel.Changes.Add(ChangeSetItemViewModel.ToViewModel(change));
            }
            changeSetViewModel.Timestamp = auditChangeSet.Timestamp;
            changeSetViewModel.UserName = auditChangeSet.UserName;
            changeSetViewModel.Action = auditChangeSet.Action;
            return changeSetViewModel;
        }

        #endregion
    }
}
