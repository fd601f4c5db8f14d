using System;
using System.Threading.Tasks;
using Norlerex.Core.Base.Crosscutting.Events;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.OperatorGuidance.Services.Logic.Events;
using Norlerex.OperatorGuidance.Services.Logic.NetworkSynchronization;
using Norlerex.Wpf.Standard.Base.ViewModel;

namespace Norlerex.OperatorGuidance.Ui.Pages.SyncProgress
{
    /// <summary>
    /// Shows how far the copy of the presentations has come; the window closes by itself when the
    /// sync ends without error and stays open with the missing files otherwise.
    /// </summary>
    public class SyncProgressWindowViewModel : ViewModelBase, IEventConsumer<SyncInformation>
    {
        private readonly SyncEverything SyncEverything;
        private readonly ITranslationService TranslationService;
        private double _ProgressInPercent;
        private string _ErrorText = string.Empty;

        public SyncProgressWindowViewModel(SyncEverything syncEverything, ITranslationService translationService)
        {
            SyncEverything = syncEverything;
            TranslationService = translationService;
        }

        public Action CloseAction { get; set; }

        public bool HasError => !string.IsNullOrEmpty(ErrorText);

        public double ProgressInPercent
        {
            get => _ProgressInPercent;
            set
            {
                _ProgressInPercent = value;
                NotifyPropertyChanged();
            }
        }

        public string ErrorText
        {
            get => _ErrorText;
            set
            {
                _ErrorText = value;
                NotifyPropertyChanged();
                NotifyPropertyChanged(nameof(HasError));
            }
        }

        public Task Sync()
        {
            ErrorText = string.Empty;
            ProgressInPercent = 0;
            return SyncEverything.SyncPresentations();
        }

        public void HandleEvent(SyncInformation eventMessage)
        {
            // Nothing to copy counts as done.
            ProgressInPercent = eventMessage.TotalBytesToTransfer == 0 ? 100 : eventMessage.Percentage * 100;
            if (eventMessage.SyncError)
            {
                ErrorText = TranslationService.Translate("SyncError") + Environment.NewLine + eventMessage.SyncErrorFilePath;
            }

            if (eventMessage.SyncFinished && !HasError)
            {
                CloseAction?.Invoke();
            }
        }
    }
}
