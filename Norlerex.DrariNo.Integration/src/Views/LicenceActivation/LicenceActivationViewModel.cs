/*
 * Drives the licence activation dialog. The user sends or saves a request key, then types or loads
 * a five-part unlock key and activates it. Each SerialPart property must be present and exactly 8
 * characters long, and every change re-validates and clears the cached NewAppLicence. Activate
 * builds that licence lazily from the stored or default licence plus the joined parts, passes it
 * to IActivationHelper and closes the window through CloseAction on success. Mail failures and
 * rejected licences are caught and shown as translated text in ErrorText.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Norlerex.Wpf.Standard.Base.ViewModel;
using System.Windows;
using Norlerex.Core.Base.DataAccess.FileSystem;
using Norlerex.Core.Base.Utilitites.Extensions;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.License.Core.Model;
using Norlerex.DrariNo.Integration.Infrastructure.Extensions;
using Norlerex.DrariNo.Integration.Infrastructure.Mailing;
using Norlerex.DrariNo.Integration.Views.LicenceActivation.Exceptions;
using Norlerex.Wpf.Standard.Services.File.Open;
using Norlerex.Wpf.Standard.Services.File.Save;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using Norlerex.DrariNo.Integration.Properties;

namespace Norlerex.DrariNo.Integration.Views.LicenceActivation
{
    public class LicenceActivationViewModel : ValidatableViewModel
    {
        private readonly IActivationHelper ActivationHelper;
        private readonly IOpenFileDialogService OpenFileDialogService;
        private readonly ISaveFileDialogService SaveFileDialogService;
        private readonly IMailService MailService;
        private readonly ITranslationService TranslationService;

        private bool _IsUnlockKeyPanelVisible;
        /// <summary>
        /// Licence to activate. Null means EnsureNewAppLicence must rebuild it from the current
        /// serial parts on the next Activate.
        /// </summary>
        private AppLicence NewAppLicence;
        /// <summary>
        /// Appended to a translated description to form a file-dialog filter of the form
        /// "description|*.txt".
        /// </summary>
        private const string KeyFileNameFilter = "|*.txt";

        public LicenceActivationViewModel(
            ITranslationService translationService,
            IActivationHelper activationHelper,
            IOpenFileDialogService openFileDialogService,
            ISaveFileDialogService saveFileDialogService,
            IMailService mailService)
        {
            TranslationService = translationService;
            ActivationHelper = activationHelper;
            OpenFileDialogService = openFileDialogService;
            SaveFileDialogService = saveFileDialogService;
            MailService = mailService;

            InputUnlockKeyCommand = new RelayCommand(InputUnlockKey);

            CloseApplicationCommand = new RelayCommand(CloseApplication);

            SaveRequestKeyToFileCommand = new RelayCommand(SaveRequestKeyToFile);
            SendRequestKeyPerMailCommand = new RelayCommand(SendRequestKeyPerMail, CanSendRequestKeyPerMail);

            ActivateCommand = new RelayCommand(Activate, CanActivate);

            LoadUnlockKeyFromFileCommand = new RelayCommand(LoadUnlockKeyFromFile);
            MailToNorlerexCommand = new RelayCommand(MailToNorlerex);

            // Cleared first, then replaced with a warning when no mail client is available, so the
            // dialog opens showing that message.
            ErrorText = string.Empty;

            if (!MailService.CheckMailClientAvailable())
            {
                ErrorText = TranslationService.Translate("TextInvalidMailClient");
            }
        }

        private void ResetAppLicenceAndPropagateSerialPartsChange()
        {
            // Runs on every serial part change. Validation refreshes the error state, and clearing
            // the licence makes the next Activate rebuild it with the new key.
            Validate();
            NewAppLicence = null;
        }

        public bool IsUnlockKeyPanelVisible
        {
            get => _IsUnlockKeyPanelVisible;
            set
            {
                _IsUnlockKeyPanelVisible = value;
                NotifyPropertyChanged(nameof(IsUnlockKeyPanelVisible));
            }
        }

        /// <summary>
        /// Set by the window to its Close method. Activate calls it only after a successful
        /// activation.
        /// </summary>
        public Action CloseAction { get; set; }

        // Bindable commands
        public ICommand InputUnlockKeyCommand { get; }

        public ICommand CloseApplicationCommand { get; }

        private void InputUnlockKey(object value)
        {
            IsUnlockKeyPanelVisible = true;
        }

        private static void CloseApplication(object value)
        {
            // Shuts down the whole application, not only this dialog.
            System.Windows.Application.Current.Shutdown();
        }

        public ICommand SaveRequestKeyToFileCommand { get; }

        private void SaveRequestKeyToFile(object value)
        {
            var fullFilePathAndName = GetFullFileNameForRequestKey();
            // An empty path means the save dialog was cancelled, so no request file is written.
            if (!string.IsNullOrWhiteSpace(fullFilePathAndName))
            {
                ActivationHelper.SaveRequestFile(fullFilePathAndName);
            }
        }

        public ICommand SendRequestKeyPerMailCommand { get; }
  
        private void SendRequestKeyPerMail(object value)
        {
            // Writes the request key into the product's temp folder so the file can be attached to
            // the mail.
            var fullFilePathAndName = NorlerexFolders.Temp(Resources.ProductName).GetFullPathFor(RequestKeyFileName);
            ActivationHelper.SaveRequestFile(fullFilePathAndName);

            // Uses the sales address that depends on the UI language, whereas MailToNorlerex
            // always uses the global address.
            var recipients = new List<string> { MailAddressSalesDepartment };
            try
            {
                MailService.SendMail(TranslationService.Translate("MailActivationSubject"),
                    string.Format(CultureInfo.InvariantCulture, TranslationService.Translate("MailActivationBody"), Resources.OrderNumber),
                    recipients,
                    new List<string>(),
                    new List<string>(),
                    new List<string>{
                        fullFilePathAndName
                    });
            }
            catch (MailException mailException)
            {
                // A mail failure shows its error code inside the translated message instead of
                // propagating.
                ErrorText = string.Format(CultureInfo.InvariantCulture, TranslationService.Translate("TextMailException"), mailException.ErrorCode);
            }
        }

        private string GetFullFileNameForRequestKey()
        {
            // Presets the file name, the Documents folder and the .txt filter. If the dialog does
            // not return true, the result is an empty string, which callers treat as cancel.
            SaveFileDialogService.SelectedFileName = RequestKeyFileName;
            SaveFileDialogService.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            SaveFileDialogService.Filter = TranslationService.Translate("KeyFileExtenstion") + KeyFileNameFilter;
            if (SaveFileDialogService.ShowDialog() != true)
            {
                return string.Empty;
            }
            return SaveFileDialogService.SelectedFileName;
        }

        public ICommand ActivateCommand { get; }

        private void Activate(object value)
        {
            // Builds a licence only when none is cached.
            EnsureNewAppLicence();
            try
            {
                // Cleared before the attempt so an earlier error message does not linger.
                ErrorText = string.Empty;
                ActivationHelper.ActivateNewAppLicence(NewAppLicence);

                // Reached only when activation did not throw. An ActivateLicenceException skips
                // this and leaves the window open with an error.
                CloseAction.Invoke();
            }
            catch (ActivateLicenceException)
            {
                ErrorText = TranslationService.Translate("TextInvalidLicence");
            }
        }

        private void EnsureNewAppLicence()
        {
            if (NewAppLicence != null) return;
            // Starts from the stored licence or a default one and overwrites only its unlock key.
            NewAppLicence = ActivationHelper.LoadLicenceOrDefault();
            NewAppLicence.LicenceKeys.UnlockKey = GetSerialParts();
        }

        private string GetSerialParts()
        {
            // Five 8-character parts join into a 44-character key, e.g.
            // "AAAAAAAA-BBBBBBBB-CCCCCCCC-DDDDDDDD-EEEEEEEE". An unset part adds nothing except
            // its dash.
            return SerialPart1 + '-' + SerialPart2 + '-' + SerialPart3 + '-' + SerialPart4 + '-' + SerialPart5;
        }

        private bool CanActivate(object parameter)
        {
            // Re-validates on every query, so the command's enabled state follows the attribute
            // rules of all five parts.
            Validate();
            return !HasErrors;
        }

        public ICommand LoadUnlockKeyFromFileCommand { get; }

        private bool CanSendRequestKeyPerMail(object parameter)
        {
            // Checked on every CanExecute query, so the result can change while the dialog is
            // open.
            return MailService.CheckMailClientAvailable();
        }

        private void LoadUnlockKeyFromFile(object value)
        {
            var keyFileName = GetActivationKeyFileName();
            // If the open dialog is cancelled, the current serial parts stay unchanged.
            if (string.IsNullOrWhiteSpace(keyFileName)) return;
            SetAppLicenseFromFile(keyFileName);
            var serialNumbers = ParseUnlockKey(NewAppLicence);

            // Each SerialPart setter clears NewAppLicence. After this call the licence merged from
            // the file is therefore dropped, and Activate rebuilds one from LoadLicenceOrDefault
            // and these parts.
            FillUpSerialParts(serialNumbers);
        }

        public ICommand MailToNorlerexCommand { get; }

        private void MailToNorlerex(object value)
        {
            try
            {
                var fullFilePathAndName = NorlerexFolders.Temp(Resources.ProductName).GetFullPathFor(RequestKeyFileName);
                ActivationHelper.SaveRequestFile(fullFilePathAndName);

                // Always sent to the global sales address, whatever the UI language.
                MailService.SendMail(TranslationService.Translate("MailActivationSubject"),
                    string.Format(CultureInfo.InvariantCulture, TranslationService.Translate("MailActivationBody"), Resources.OrderNumber),
                    new List<string>{
                        Resources.MailAddresseSalesDepartmentGlobal
                    },
                    new List<string>(),
                    new List<string>(),
                    new List<string>{
                        fullFilePathAndName
                    });
            }
            catch (MailException mailException)
            {
                ErrorText = string.Format(CultureInfo.InvariantCulture, TranslationService.Translate("TextMailException"), mailException.ErrorCode);
            }
        }

        private void SetAppLicenseFromFile(string fileName)
        {
            // The helper merges the file's contents into a licence, and the result replaces any
            // cached one.
            NewAppLicence = ActivationHelper.GetMergedAppLicenceFromFile(fileName);
        }

        private static string[] ParseUnlockKey(AppLicence appLicense)
        {
            // A key without dashes yields a single element.
            return appLicense.LicenceKeys.UnlockKey.Split('-');
        }

        private string GetActivationKeyFileName()
        {
            OpenFileDialogService.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            OpenFileDialogService.Filter = TranslationService.Translate("KeyFileExtenstion") + KeyFileNameFilter;

            if (OpenFileDialogService.ShowDialog() != true)
            {
                return string.Empty;
            }
            return OpenFileDialogService.SelectedFileName;
        }

        private void FillUpSerialParts(IReadOnlyList<string> serialNumbers)
        {
            // Reads indexes 0 to 4 directly, so a key with fewer than five parts throws; any parts
            // beyond five are ignored.
            SerialPart1 = serialNumbers[0];
            SerialPart2 = serialNumbers[1];
            SerialPart3 = serialNumbers[2];
            SerialPart4 = serialNumbers[3];
            SerialPart5 = serialNumbers[4];
        }

        /// <summary>
        /// Both the save dialog and the temp-folder copy use this name, so saved and mailed request
        /// files are named the same.
        /// </summary>
        public static string RequestKeyFileName => FileCreateExtensions.RequestKeyFileName;

        #region SerialTextBox members
        private string _SerialPart1;
        /// <summary>
        /// These attributes define the rule that Validate checks for every part: required, exactly
        /// 8 characters. The window's MaxSerialPartLength uses the same 8.
        /// </summary>
        [Required]
        [StringLength(8, MinimumLength = 8)]
        public string SerialPart1
        {
            get => _SerialPart1;
            set
            {
                _SerialPart1 = value;
                NotifyPropertyChanged(nameof(SerialPart1));
                // All five setters end the same way: they re-validate and clear the cached licence
                // after notifying.
                ResetAppLicenceAndPropagateSerialPartsChange();
            }
        }

        private string _SerialPart2;
        [Required]
        [StringLength(8, MinimumLength = 8)]
        public string SerialPart2
        {
            get => _SerialPart2;
            set
            {
                _SerialPart2 = value;
                NotifyPropertyChanged(nameof(SerialPart2));
                ResetAppLicenceAndPropagateSerialPartsChange();
            }
        }

        private string _SerialPart3;
        [Required]
        [StringLength(8, MinimumLength = 8)]
        public string SerialPart3
        {
            get => _SerialPart3;
            set
            {
                _SerialPart3 = value;
                NotifyPropertyChanged(nameof(SerialPart3));
                ResetAppLicenceAndPropagateSerialPartsChange();
            }
        }

        private string _SerialPart4;
        [Required]
        [StringLength(8, MinimumLength = 8)]
        public string SerialPart4
        {
            get => _SerialPart4;
            set
            {
                _SerialPart4 = value;
                NotifyPropertyChanged(nameof(SerialPart4));
                ResetAppLicenceAndPropagateSerialPartsChange();
            }
        }

        private string _SerialPart5;
        [Required]
        [StringLength(8, MinimumLength = 8)]
        public string SerialPart5
        {
            get => _SerialPart5;
            set
            {
                _SerialPart5 = value;
                NotifyPropertyChanged(nameof(SerialPart5));
                ResetAppLicenceAndPropagateSerialPartsChange();
            }
        }

        #endregion SerialTextBox members

        /// <summary>
        /// Formatted with CurrentCulture, while the choice of address below depends on
        /// CurrentUICulture.
        /// </summary>
        public string ParagraphIntro => string.Format(CultureInfo.CurrentCulture, TranslationService.Translate("TextActivationParagraph1"), MailAddressSalesDepartment);
        /// <summary>
        /// A German UI language (two-letter code "de", case-insensitive) selects the German
        /// address; any other language falls back to the global one.
        /// </summary>
        public string MailAddressSalesDepartment => CultureInfo.CurrentUICulture.TwoLetterISOLanguageName.IsTheSameIgnoreCase("de")
                            ? Resources.MailAddresseSalesDepartmentDE
                            : Resources.MailAddresseSalesDepartmentGlobal;

        private string _ErrorText;
        public string ErrorText
        {
            get => _ErrorText;
            set
            {
                _ErrorText = value;
                // Raised on every set, even when the text is unchanged.
                NotifyPropertyChanged(nameof(ErrorText));
            }
        }
    }
}
