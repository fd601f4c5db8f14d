/*
 * Holds audit entries for the modal and splits them by date as soon as ChangeSets is assigned,
 * measured against the injected provider's current date.
 */
using System.Collections.Generic;
using System.Linq;
using Norlerex.Core.Base.Utilitites.DateAndTime.DateTimeProvider;
using Norlerex.Pks.Services.Hardware.Audit.Model;

namespace Norlerex.Pks.Website.Areas.Infrastructure.Audit
{
    public sealed class AuditViewModel
    {
        private readonly IDateTimeProvider DateTimeProvider;

        private List<ChangeSetViewModel> _ChangeSet;

        public List<ChangeSetViewModel> ChangeSetsOfToday { get; set; } = new List<ChangeSetViewModel>();

        public List<ChangeSetViewModel> ChangeSetsOfLastSevenDays { get; set; } = new List<ChangeSetViewModel>();

        public List<ChangeSetViewModel> OlderChangeSets { get; set; } = new List<ChangeSetViewModel>();


        public AuditViewModel(IDateTimeProvider dateTimeProvider)
        {
            DateTimeProvider = dateTimeProvider;

            // This assignment runs the setter with an empty list, so HasAnyEntries is false rather
            // than failing on a null list.
            ChangeSets = new List<ChangeSetViewModel>();
        }

        public List<ChangeSetViewModel> ChangeSets
        {
            get => _ChangeSet;
            set
            {
                _ChangeSet = value;

                // Only calendar dates are compared. With today the 10th, an entry on the 10th goes
                // to today, one from the 3rd to the 9th to the last seven days, and one on the 2nd
                // or earlier to older. Entries dated after today also satisfy the second test.
                var currentDateTime = DateTimeProvider.CurrentDateTime.Date;
                var lastSevenDays = currentDateTime.AddDays(-7);

                foreach (var changeSet in value)
                {
                    if (changeSet.Timestamp.Date == currentDateTime)
                    {
                        ChangeSetsOfToday.Add(changeSet);
                    }
                    else if (changeSet.Timestamp.Date >= lastSevenDays)
                    {
                        ChangeSetsOfLastSevenDays.Add(changeSet);
                    }
                    else
                    {
                        OlderChangeSets.Add(changeSet);
                    }
                }
            }
        }

        public bool HasAnyEntries => _ChangeSet.Any();

        public bool IsActivated { get; set; }
    }
}
