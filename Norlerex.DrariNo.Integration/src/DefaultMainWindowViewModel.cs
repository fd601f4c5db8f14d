/*
 * View model of the main window. The extract command asks for a folder, has the extract algorithm
 * unpack the payload there, shows a success dialog and then closes the main window. A failure
 * shows translated error text instead. CurrentlyWorking is set for the whole run and is the guard
 * of both commands, so closing and a second extraction are blocked while one runs. The algorithm
 * reports progress through ShowProgress, which is registered in the constructor. Texts are looked
 * up through the translation service on each read.
 */
using Norlerex.Core.Internationalisation.Language;
using Norlerex.DrariNo.Integration.Infrastructure;
using Norlerex.DrariNo.Integration.Infrastructure.Services;
using Norlerex.DrariNo.Integration.Payload;
using Norlerex.DrariNo.Integration.Views.SuccessNotification;
using Norlerex.Wpf.Standard.Base.ViewModel;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace Norlerex.DrariNo.Integration
{
    public class DefaultMainWindowViewModel : ViewModelBase
    {
        private readonly IFolderBrowserService FolderBrowserService;
        private readonly IExtractAlgorithm ExtractAlgorithm;
        public ITranslationService TranslationService { get; }

        /// <summary>
        /// Plain property without change notification; only the two CanCloseApplication overloads
        /// read it.
        /// </summary>
        private bool CurrentlyWorking { get; set; }

        private Visibility _ProgressVisibility = Visibility.Hidden;

        private Visibility _ZipErrorVisibility = Visibility.Hidden;

        private string _ZipErrorText = string.Empty;


        public DefaultMainWindowViewModel(  IFolderBrowserService folderBrowserService,
                                            IExtractAlgorithm extractAlgorithm,
                                            ITranslationService translationService)
        {
            TranslationService = translationService;
            FolderBrowserService = folderBrowserService;
            ExtractAlgorithm = extractAlgorithm;
            // Registered before any command exists, so progress callbacks from ExtractPayload
            // reach the view through ProgressVisibility.
            ExtractAlgorithm.SetProgressFunction(ShowProgress);
            // Both commands share the same guard, so while CurrentlyWorking is true neither
            // closing nor another extraction can execute.
            CloseCommand = new RelayCommand(CloseAction, CanCloseApplication);
            ExtractCommand = new RelayCommandAsync(ExtractAction, CanCloseApplication);
        }
       
        /// <summary>
        /// Both overloads give the same result; each command constructor binds to whichever
        /// overload matches the predicate type it takes.
        /// </summary>
        private bool CanCloseApplication()
        {
            return !CurrentlyWorking;
        }

        private bool CanCloseApplication(object obj)
        {
            return !CurrentlyWorking;
        }

        /// <summary>
        /// Nothing is cached: each read calls Translate again.
        /// </summary>
        public string PleaseWaitText => TranslationService.Translate("PleaseWaitText");

        public string DialogMessageText => TranslationService.Translate("DialogMessageText");

        public string CloseButtonText => TranslationService.Translate("CloseButtonText");

        public string ExtractButtonText => TranslationService.Translate("ExtractButtonText");

        public string ZipErrorText 
        {
            get 
            {
                return _ZipErrorText;
            }
            set
            {
                _ZipErrorText = value;
                NotifyPropertyChanged(nameof(ZipErrorText));
            }
        }

        public Visibility ProgressVisibility
        {
            get
            {
                return _ProgressVisibility;
            }
            set 
            {
                _ProgressVisibility = value;
                NotifyPropertyChanged(nameof(ProgressVisibility));
            }
        }

        public Visibility ZipErrorVisibility
        {
            get
            {
                return _ZipErrorVisibility;
            }
            set
            {
                _ZipErrorVisibility = value;
                NotifyPropertyChanged(nameof(ZipErrorVisibility));
            }
        }

        public ICommand CloseCommand
        {
            get;
        }

        public ICommand ExtractCommand
        {
            get;
        }






        /// <summary>
        /// Static, and it ignores its argument. ExtractAction reuses it with null to close the main
        /// window after a successful extraction.
        /// </summary>
        private static void CloseAction(object value)
        {
            Application.Current.MainWindow?.Close();
        }

        /// <summary>
        /// Dirty but the only hope is that the zip library has a progress function as well. 
        /// It is not important what are the exact thresholds for this progress bar
        /// </summary>
        private void ShowProgress(bool show)
        {
            // false uses Hidden, not Collapsed, so the progress element keeps its layout space
            // while invisible.
            ProgressVisibility =  show? Visibility.Visible : Visibility.Hidden ;
        }

        private async Task ExtractAction(object obj)
        {
            try 
            {
                // Set first, so the commands are blocked for the whole run, folder dialog
                // included. The finally block clears it on every exit path, the early returns and
                // the catch included.
                CurrentlyWorking = true;

                // The folder browser is reset to start at the computer root before each dialog.
                FolderBrowserService.RootFolder = Environment.SpecialFolder.MyComputer;
                var selectPath = FolderBrowserService.ShowDialog();
                // A cancelled dialog ends the run silently, with no error text.
                if (!selectPath)
                {
                    return;
                }
                var payLoadExtracted = await ExtractAlgorithm.ExtractPayload(FolderBrowserService.SelectedPath);
                // A false result from extraction is also a silent end: no error text and no
                // success dialog.
                if (!payLoadExtracted)
                {
                    return;
                }
                                
                // The main window is the owner, so the modal dialog stays above it. The dialog
                // gets the same SelectedPath that was passed to the extraction.
                var successDialog = new SuccessNotificationWindow(new SuccessNotificationWindowViewModel(TranslationService){SelectedPath = FolderBrowserService.SelectedPath}) { Owner = Application.Current.MainWindow };
                successDialog.ShowDialog();


                // Runs only after the success dialog has closed, and it ends the session by
                // closing the main window.
                CloseAction(null);
            }
            catch (Exception e)
            {
                // The two translations and the exception message are joined. For example,
                // "Extraction failed.", "Error" and "Access denied" become "Extraction failed.
                // Error: Access denied".
                ZipErrorText = TranslationService.Translate("ZipErrorText");
                ZipErrorText = $"{ZipErrorText} {TranslationService.Translate("ErrorText")}: {e.Message}";
                ZipErrorVisibility = Visibility.Visible;
            }
            finally 
            {
                CurrentlyWorking = false;
            }

        }
    }
}
