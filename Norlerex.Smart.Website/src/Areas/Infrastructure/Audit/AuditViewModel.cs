/*
 * Holds audit change sets for a view. Whenever ChangeSets is assigned, it splits them by timestamp
 * date into today, the previous seven days and older, reading the current date from an injected
 * clock. HasAnyEntries reports whether the assigned list is non-empty.
 */
using Norlerex.Core.Base.Utilitites.DateAndTime.DateTimeProvider;
using System.Collections.Generic;
using System.Linq;

namespace Norlerex.Smart.Website.Areas.Infrastructure.Audit
{
    public sealed class AuditViewModel
    {
        #region Variables

        private readonly IDateTimeProvider DateTimeProvider;
        private List<ChangeSetViewModel> _ChangeSet;

        #endregion

        #region Properties

        public List<ChangeSetViewModel> ChangeSetsOfToday { get; set; } = new List<ChangeSetViewModel>();

        public List<ChangeSetViewModel> ChangeSetsOfLastSevenDays { get; set; } = new List<ChangeSetViewModel>();

        public List<ChangeSetViewModel> OlderChangeSets { get; set; } = new List<ChangeSetViewModel>();

        public bool HasAnyEntries
        {
            get
            {
                return this._ChangeSet.Any();
            }
        }

        public bool IsActivated { get; set; }
        #endregion

        #region Constructors

        public AuditViewModel(IDateTimeProvider dateTimeProvider)
        {
            this.DateTimeProvider = dateTimeProvider;
            // The clock must be stored before this assignment because the setter reads it.
            // Assigning an empty list keeps _ChangeSet non-null, so HasAnyEntries works when no
            // changes are loaded.
            this.ChangeSets = new List<ChangeSetViewModel>();
        }

        public List<ChangeSetViewModel> ChangeSets
        {
            get
            {
                return this._ChangeSet;
            }
            set
            {
                this._ChangeSet = value;
                var today = this.DateTimeProvider.CurrentDateTime.Date;
                // Example: if today is day 10 of a month, sevenDaysAgo is day 3. Entries dated day
                // 3 through day 9 go to ChangeSetsOfLastSevenDays, and anything before day 3 goes
                // to OlderChangeSets.
                var sevenDaysAgo = today.AddDays(-7);

                // The group lists are appended to, never cleared, so they hold every entry from
                // every list assigned so far. The constructor assigns an empty list and the
                // controller assigns once.
                foreach (var changeSetViewModel in value)
                {
                    // Only the date parts are compared, so the time of day is ignored. A timestamp
                    // dated after today is not equal to today but is >= sevenDaysAgo, so it lands
                    // in the last-seven-days group.
                    if (changeSetViewModel.Timestamp.Date == today)
                    {
                        this.ChangeSetsOfToday.Add(changeSetViewModel);
                    }
                    else if (changeSetViewModel.Timestamp.Date >= sevenDaysAgo)
                    {
                        this.ChangeSetsOfLastSevenDays.Add(changeSetViewModel);
                    }
                    else
                    {
                        this.OlderChangeSets.Add(changeSetViewModel);
                    }
                }
            }
        }

        #endregion
    }
}
