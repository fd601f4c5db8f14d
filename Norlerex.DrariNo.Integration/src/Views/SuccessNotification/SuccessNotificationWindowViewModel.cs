/*
 * Backs the success dialog. Its texts come from translations and the product name resource. The
 * open-folder command opens SelectedPath through the shell, then closes the dialog through
 * CloseAction, which the window sets.
 */
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Wpf.Standard.Base.ViewModel;
using System;
using System.Diagnostics;

namespace Norlerex.DrariNo.Integration.Views.SuccessNotification
{
    public class SuccessNotificationWindowViewModel : ViewModelBase
    {
        private readonly ITranslationService TranslationService;

        public string SelectedPath { get; set; }

        public string SuccessText => TranslationService.Translate("ExtractSuccessText");

        public string OpenFolderButtonText => TranslationService.Translate("OpenFolderButtonText");

        public string DialogTitle => Properties.Resources.ProductName;

        public SuccessNotificationWindowViewModel(ITranslationService translationService)
        {
            TranslationService = translationService;
            OpenFolderCommand = new RelayCommand(OpenFolderAction);
        }

        public RelayCommand OpenFolderCommand { get; set; }

        public Action CloseAction { get; set; }

        /// <summary>
        /// Process.Start on a folder path opens it with the shell's default handler. CloseAction is
        /// null-checked, so the model also works without a window.
        /// </summary>
        public void OpenFolderAction(object obj)
        {
            Process.Start(SelectedPath);
            CloseAction?.Invoke();
        }
    }
}
