using System;
using System.ComponentModel.DataAnnotations;
using System.Windows.Input;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.License.Core.Services.Activation;
using Norlerex.Wpf.Standard.Base.ViewModel;
using Norlerex.Wpf.Standard.Services.File.Open;
using Norlerex.Wpf.Standard.Services.File.Save;

namespace Norlerex.License.Wpf.Controls.License.Activation
{
    /// <summary>
    /// Activation of the program's licence: shows the request key, saves it to a file, takes the
    /// unlock key (typed or from a file) and stores the licence only when it is valid. Where the
    /// program has a demo version, the demo can be chosen instead.
    /// </summary>
    public class LicenceActivationViewModel : ValidatableViewModel
    {
        private const string KeyFileNameFilter = "|*.txt";
        private readonly IActivationHelper ActivationHelper;
        private readonly ITranslationService TranslationService;
        private readonly ISaveFileDialogService SaveFileDialogService;
        private readonly IOpenFileDialogService OpenFileDialogService;
        private string _UnlockKey;
        private string _ErrorText = string.Empty;
        private bool _HasADemoVersion;

        public LicenceActivationViewModel(IActivationHelper activationHelper, ITranslationService translationService,
            ISaveFileDialogService saveFileDialogService, IOpenFileDialogService openFileDialogService)
        {
            ActivationHelper = activationHelper;
            TranslationService = translationService;
            SaveFileDialogService = saveFileDialogService;
            OpenFileDialogService = openFileDialogService;
            if (!ActivationHelper.HasRequestKey) ActivationHelper.CreateDefaultRequestKey();

            ActivateCommand = new RelayCommand(Activate);
            SaveRequestKeyToFileCommand = new RelayCommand(SaveRequestKeyToFile);
            LoadUnlockKeyFromFileCommand = new RelayCommand(LoadUnlockKeyFromFile);
            DemoCommand = new RelayCommand(_ => DemoAction?.Invoke());
            CloseCommand = new RelayCommand(_ => CloseAction?.Invoke());
        }

        public Action CloseAction { get; set; }

        public Action DemoAction { get; set; }

        public bool HasADemoVersion
        {
            get => _HasADemoVersion;
            set
            {
                _HasADemoVersion = value;
                NotifyPropertyChanged();
            }
        }

        public string RequestKey => ActivationHelper.CurrentStoredRequestKey;

        /// <summary>
        /// Five blocks of eight letters or digits, joined by dashes.
        /// </summary>
        [Required]
        [RegularExpression("^[A-Za-z0-9]{8}(-[A-Za-z0-9]{8}){4}$")]
        public string UnlockKey
        {
            get => _UnlockKey;
            set
            {
                _UnlockKey = value?.Trim();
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
            }
        }

        public ICommand ActivateCommand { get; }
        public ICommand SaveRequestKeyToFileCommand { get; }
        public ICommand LoadUnlockKeyFromFileCommand { get; }
        public ICommand DemoCommand { get; }
        public ICommand CloseCommand { get; }

        public void Activate(object value)
        {
            Validate();
            if (HasErrors)
            {
                ErrorText = TranslationService.Translate("TextInvalidLicence");
                return;
            }

            var licence = ActivationHelper.LoadLicenceOrDefault();
            licence.LicenceKeys.UnlockKey = UnlockKey;
            try
            {
                ActivationHelper.ActivateNewAppLicence(licence);
                ErrorText = string.Empty;
                CloseAction?.Invoke();
            }
            catch (ActivateLicenceException)
            {
                ErrorText = TranslationService.Translate("TextInvalidLicence");
            }
        }

        private void SaveRequestKeyToFile(object value)
        {
            SaveFileDialogService.SelectedFileName = "RequestKey.txt";
            SaveFileDialogService.Filter = TranslationService.Translate("KeyFileExtenstion") + KeyFileNameFilter;
            if (SaveFileDialogService.ShowDialog() == true) ActivationHelper.SaveRequestFile(SaveFileDialogService.SelectedFileName);
        }

        private void LoadUnlockKeyFromFile(object value)
        {
            OpenFileDialogService.Filter = TranslationService.Translate("KeyFileExtenstion") + KeyFileNameFilter;
            if (OpenFileDialogService.ShowDialog() != true) return;
            UnlockKey = ActivationHelper.GetMergedAppLicenceFromFile(OpenFileDialogService.SelectedFileName).LicenceKeys.UnlockKey;
        }
    }
}
