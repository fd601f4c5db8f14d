/*
 * Page model for one audit change set, converted from the service's AuditChangeSet together with
 * each of its items.
 */
using System;
using System.Collections.Generic;
using Norlerex.Pks.Services.Hardware.Audit.Model;

namespace Norlerex.Pks.Website.Areas.Infrastructure.Audit
{
    public sealed class ChangeSetViewModel
    {
        public ChangeSetViewModel()
        {
            // A new Guid is generated for every instance rather than taken from the audit data, so
            // it is not stable across requests.
            Guid = System.Guid.NewGuid();
            Changes = new List<ChangeSetItemViewModel>();
        }
        public System.Guid Guid { get; set; }
        public DateTime Timestamp { get; set; }
        public string UserName { get; set; }
        public string Action { get; set; }
        /// <summary>
        /// Get-only, so callers fill the list created in the constructor instead of replacing it.
        /// </summary>
        public List<ChangeSetItemViewModel> Changes { get; }

        public static ChangeSetViewModel ToViewModel(AuditChangeSet auditChangeSet)
        {
            var viewModel = new ChangeSetViewModel();
            foreach (var changeSetItem in auditChangeSet.Changes)
            {
                viewModel.Changes.Add(ChangeSetItemViewModel.ToViewModel(changeSetItem));
            }

            viewModel.Timestamp = auditChangeSet.Timestamp;
            viewModel.UserName = auditChangeSet.UserName;
            viewModel.Action = auditChangeSet.Action;

            return viewModel;
        }
    }
}
