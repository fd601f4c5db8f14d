using System;
using System.Windows.Input;
using Norlerex.License.Model;
using Norlerex.Wpf.Standard.Base.ViewModel;
using Norlerex.Wpf.Standard.Services.File.Open;
using Norlerex.Wpf.Standard.Services.File.Save;

namespace Norlerex.DCON.Common.Licence.Activation.Ui
{
    /// <summary>
    /// Offline activation of one product: the request key goes to a file for the sales department,
    /// the unlock key comes back as a file or is typed in, and a valid licence is stored.
    /// </summary>
    public class LicenceActivationViewModel : ViewModelBase
    {
        private const string KeyFileFilter = "Key file|*.txt;*.key;*.tar.gz";
        private readonly IActivationHelper ActivationHelper;
        private readonly IOpenFileDialogService OpenFileDialogService;
        private readonly ISaveFileDialogService SaveFileDialogService;
        private string _UnlockKey;
        private string _ErrorText = string.Empty;

        public LicenceActivationViewModel(IActivationHelper activationHelper, IOpenFileDialogService openFileDialogService,
            ISaveFileDialogService saveFileDialogService, string catalogueNumber, string mailAddressSales, string mailAddressExport)
        {
            ActivationHelper = activationHelper;
            OpenFileDialogService = openFileDialogService;
            SaveFileDialogService = saveFileDialogService;
            Intro = $"Order number {catalogueNumber}: send the request key file to {mailAddressSales} ({mailAddressExport} outside Germany) and enter the unlock key you receive.";
            SaveRequestKeyToFileCommand = new RelayCommand(SaveRequestKeyToFile);
            LoadUnlockKeyFromFileCommand = new RelayCommand(LoadUnlockKeyFromFile);
            ActivateCommand = new RelayCommand(Activate);
        }

        public string Intro { get; }
        public string RequestKey => ActivationHelper.CurrentStoredRequestKey;
        public Action CloseAction { get; set; }
        public ICommand SaveRequestKeyToFileCommand { get; }
        public ICommand LoadUnlockKeyFromFileCommand { get; }
        public ICommand ActivateCommand { get; }

        public string UnlockKey
        {
            get => _UnlockKey;
            set { _UnlockKey = value; NotifyPropertyChanged(); }
        }

        public string ErrorText
        {
            get => _ErrorText;
            set { _ErrorText = value; NotifyPropertyChanged(); }
        }

        private void SaveRequestKeyToFile(object value)
        {
            SaveFileDialogService.Filter = KeyFileFilter;
            SaveFileDialogService.SelectedFileName = "RequestKey.txt";
            if (SaveFileDialogService.ShowDialog() == true)
                ActivationHelper.SaveRequestFile(SaveFileDialogService.SelectedFileName);
        }

        private void LoadUnlockKeyFromFile(object value)
        {
            OpenFileDialogService.Filter = KeyFileFilter;
            if (OpenFileDialogService.ShowDialog() == true)
                UnlockKey = ActivationHelper.GetMergedAppLicenceFromFile(OpenFileDialogService.SelectedFileName).LicenceKeys.UnlockKey;
        }

        private void Activate(object value)
        {
            AppLicence appLicence = ActivationHelper.LoadLicenceOrDefault();
            appLicence.LicenceKeys.UnlockKey = UnlockKey?.Trim();
            try
            {
                ActivationHelper.ActivateNewAppLicence(appLicence);
                ErrorText = string.Empty;
                CloseAction?.Invoke();
            }
            catch (ActivateLicenceException ex)
            {
                ErrorText = "Invalid licence: " + ex.LicenceInformationText;
            }
        }
    }
}
