/*
 * Backs the update notification. It offers postpone choices of 0, 10 and 30 days, with the first
 * one preselected, and commands to open the buy URL, open the changelog or postpone. Both update
 * choices pass the current time, the newest version number and a day count to ResetVersionCheck
 * and then call CloseAction. UpdateResult and CloseAction must therefore be set before either
 * command runs.
 */
using Norlerex.Core.Base.Utilitites.DateAndTime.DateTimeProvider;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.DrariNo.Integration.Infrastructure.Configuration;
using Norlerex.Update.Client.Model;
using Norlerex.Wpf.Standard.Base.ViewModel;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Input;

namespace Norlerex.DrariNo.Integration.Views.UpdateNotification
{
    public class VersionNotificationViewModel : ViewModelBase
    {
        /// <summary>
        /// Day count recorded when "update now" is chosen, as opposed to the 0, 10 or 30 days
        /// offered for "update later".
        /// </summary>
        private const int ShowUpdateDialogAfterUpdateNowSelected = 1;

        private readonly ITranslationService TranslationService;

        private readonly IUserConfiguration Configuration;

        private readonly IDateTimeProvider DateTimeProvider;

        public VersionNotificationViewModel(ITranslationService translationService, IUserConfiguration configuration, IDateTimeProvider dateTimeProvider)
        {
            TranslationService = translationService;
            Configuration = configuration;
            DateTimeProvider = dateTimeProvider;
            UpdateNowCommand = new RelayCommand(UpdateNow);
            UpdateLaterCommand = new RelayCommand(UpdateLater);
            ShowChangelog = new RelayCommand(ShowChangelogNow);
            DaysSelectable = new ObservableCollection<SelectedDayViewModel>();
            InitializeDaysToSelect();
            // Preselects the 0-day entry, which is the first one added.
            SelectedDaysViewModel = DaysSelectable.First();
        }

        private void InitializeDaysToSelect()
        {
            // The same key is translated with each count, and that count also becomes the Value
            // passed to ResetVersionCheck.
            DaysSelectable.Add(new SelectedDayViewModel(TranslationService.Translate("VersionNotificationSelectAfterDays", 0), 0));
            DaysSelectable.Add(new SelectedDayViewModel(TranslationService.Translate("VersionNotificationSelectAfterDays", 10), 10));
            DaysSelectable.Add(new SelectedDayViewModel(TranslationService.Translate("VersionNotificationSelectAfterDays", 30), 30));
        }

        public UpdateResult UpdateResult { get; set; }

        public Action CloseAction { get; set; }

        public ObservableCollection<SelectedDayViewModel> DaysSelectable { get; }

        public SelectedDayViewModel SelectedDaysViewModel { get; set; }

        public ICommand UpdateNowCommand { get; }

        public ICommand UpdateLaterCommand { get; }

        public ICommand ShowChangelog { get; }

        public void UpdateNow(object value)
        {
            ShowUrl(UpdateResult.BuyUrl);
            Configuration.ResetVersionCheck(DateTimeProvider.CurrentDateTime, UpdateResult.NewestVersionNumber, ShowUpdateDialogAfterUpdateNowSelected);
            CloseAction();
        }

        private void ShowChangelogNow(object obj)
        {
            ShowUrl(UpdateResult.ChangeLogUrl);
        }

        public void UpdateLater(object value)
        {
            // The selected entry's Value is the delay; for example, picking the third entry passes
            // 30.
            Configuration.ResetVersionCheck(DateTimeProvider.CurrentDateTime, UpdateResult.NewestVersionNumber, SelectedDaysViewModel.Value);
            CloseAction();
        }

        private static void ShowUrl(string url)
        {
            // An empty or whitespace URL is skipped, so no process starts for a missing link.
            if (!string.IsNullOrWhiteSpace(url))
            {
                Process.Start(url);
            }
        }
    }
}
