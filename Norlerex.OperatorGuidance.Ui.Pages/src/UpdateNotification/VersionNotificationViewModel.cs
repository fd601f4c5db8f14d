using System;
using System.Windows.Input;
using Norlerex.Core.Base.Utilitites.DateAndTime.DateTimeProvider;
using Norlerex.OperatorGuidance.Services.Infrastructure;
using Norlerex.Update.Client.Model;
using Norlerex.Wpf.Standard.Base.ViewModel;

namespace Norlerex.OperatorGuidance.Ui.Pages.UpdateNotification
{
    /// <summary>
    /// Tells of a newer version; "update now" opens the download page and asks again after a day,
    /// "later" waits the chosen number of days.
    /// </summary>
    public class VersionNotificationViewModel : ViewModelBase
    {
        private readonly IUserConfiguration Configuration;
        private readonly IDateTimeProvider DateTimeProvider;

        public VersionNotificationViewModel(UpdateResult updateResult, IUserConfiguration configuration, IDateTimeProvider dateTimeProvider)
        {
            UpdateResult = updateResult;
            Configuration = configuration;
            DateTimeProvider = dateTimeProvider;
            UpdateNowCommand = new RelayCommand(UpdateNow);
            UpdateLaterCommand = new RelayCommand(UpdateLater);
        }

        public UpdateResult UpdateResult { get; }

        public int[] DaysSelectable { get; } = { 0, 10, 30 };

        public int SelectedDays { get; set; }

        public Action CloseAction { get; set; }

        public ICommand UpdateNowCommand { get; }

        public ICommand UpdateLaterCommand { get; }

        private void UpdateNow(object value)
        {
            if (!string.IsNullOrWhiteSpace(UpdateResult.BuyUrl)) System.Diagnostics.Process.Start(UpdateResult.BuyUrl);
            Configuration.ResetVersionCheck(DateTimeProvider.CurrentDateTime, UpdateResult.NewestVersionNumber, 1);
            CloseAction?.Invoke();
        }

        public void UpdateLater(object value)
        {
            Configuration.ResetVersionCheck(DateTimeProvider.CurrentDateTime, UpdateResult.NewestVersionNumber, SelectedDays);
            CloseAction?.Invoke();
        }
    }
}
