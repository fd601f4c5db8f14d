/*
 * View model for the licence overview. It exposes a product list, a start button whose text and
 * visibility follow the licence status of Complete, and a command that opens the activation window
 * for a chosen product. The button shows only when there is no licence or the demo is running, and
 * StartServer then records a product usage, which starts the demo period on first use. After the
 * activation dialog closes, the product's status and the start button are read again.
 */
using Norlerex.DCON.Common.Licence.Infrastructure;
using Norlerex.DCON.Common.Licence.Infrastructure.LicenceProvider;
using Norlerex.License.Model;
using Norlerex.License.Core.Services.Licence;
using Norlerex.License.Core.Services.Licence.EzmAlgorithm;
using Norlerex.License.Core.Services.Persistence;
using Norlerex.License.Core.Services.Persistence.Default;
using Norlerex.Wpf.Standard.Base.ViewModel;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace Norlerex.DCON.Common.Licence.Ui.MainUi
{
    public class LicenceOverviewViewModel : ViewModelBase
    {
        #region Private Fields

        private readonly IDefaultLicenceProvider DefaultLicenceProvider;

        private readonly IFeatureMapping FeatureMapping;

        private string _StartButtonText;

        private readonly LicenceActivationViewModelFactory LicenceActivationViewModelFactory;

        #endregion Private Fields

        #region Public Properties

        public ObservableCollection<ProductInfo> Products { get; } = new ObservableCollection<ProductInfo>();

        #endregion Public Properties

        #region Public Constructors

        public LicenceOverviewViewModel(IDefaultLicenceProvider defaultLicenceProvider, IFeatureMapping featureMapping)
        {
            DefaultLicenceProvider = defaultLicenceProvider;
            this.FeatureMapping = featureMapping;
            this.ShowActivateCommand = new RelayCommand(this.ShowActivate);

            // With DefaultLicenceProvider this throws when no licence record exists for Complete,
            // so construction needs one.
            InitializeStartButton();

            LicenceActivationViewModelFactory = new LicenceActivationViewModelFactory();
        }

        #endregion Public Constructors

        #region Public Methods

        public void InitializeStartButton()
        {
            // Reset on each call so Licenced and GracePeriodExpired leave the button hidden.
            StartButtonVisible = false;

            var all = DefaultLicenceProvider.QueryLicenceStatus(AvailableProducts.Complete);

            StartButtonText = "Start NORLEREX Connect";

            if (all == LicenceStatus.None || all == LicenceStatus.GracePeriodActive)
            {
                this.StartButtonVisible = true;
                // None gives "Start Demo" and an active grace period gives "Continue Demo"; other
                // states keep the default text with the button hidden.
                this.StartButtonText = all == LicenceStatus.None ? "Start Demo" : "Continue Demo";
            }
        }

        public void StartServer()
        {
            // Usage is recorded only while the button is visible; the first call sets FirstUsage,
            // moving None to GracePeriodActive, and licensed runs do not touch the usage dates.
            if (this.StartButtonVisible) this.DefaultLicenceProvider.PropagateProductUsage(FeatureMapping.OrderNumberOfAdsServer);
        }

        #endregion Public Methods

        #region Public Properties

        public string StartButtonText
        {
            get
            {
                return _StartButtonText;
            }

            set
            {
                _StartButtonText = value;
                NotifyPropertyChanged("StartButtonText");
            }
        }

        public bool StartButtonVisible { get; private set; }

        public ICommand ShowActivateCommand { get; }

        #endregion Public Properties

        #region Private Methods

        /// <summary>
        /// The command parameter must be a ProductInfo; anything else, including null, is ignored.
        /// </summary>
        private void ShowActivate(object value)
        {
            var selectedProduct = value as ProductInfo;

            if (selectedProduct != null)
            {
                // The third argument is the one-user store under local application data and the
                // fourth the system-wide all-user store, matching the constructor's order. The
                // feature id is turned into invariant text here and parsed back by
                // ActivationHelper.
                var activationHelper = new Activation.ActivationHelper(
                    new EzmLicenceService(new License.Model.EzmAlgorithm.V1Algorithm.EzmV1LicenseAlgorithm()),
                    new EzmLicenseOrderSerialisationService(),
                    new DefaultPersistence(Core.Base.DataAccess.FileSystem.NorlerexFolders.LocalApplicationData("DCON")),
                    new DefaultPersistence(Core.Base.DataAccess.FileSystem.NorlerexFolders.SystemWide("DCON")),
                    FeatureMapping.GetAppFeature(selectedProduct.Product).UniqueIdentifierForYourFeature.ToString(System.Globalization.CultureInfo.InvariantCulture),
                    FeatureMapping.GetAppFeature(selectedProduct.Product).NameOfYourFeature,
                    FeatureMapping.GetAppFeature(selectedProduct.Product).CatalogueNumber);

                var vm = this.LicenceActivationViewModelFactory.CreateViewModel(activationHelper, FeatureMapping.GetAppFeature(selectedProduct.Product).CatalogueNumber);

                var window = new Activation.Ui.LicenceActivationWindow(vm) { Topmost = true };

                // ShowDialog blocks until the window closes, so the status read next sees any
                // licence saved during activation.
                window.ShowDialog();

                // Setting Status also raises a change for LicenceStatusUi, so the row's text and
                // colour refresh.
                selectedProduct.Status = this.DefaultLicenceProvider.QueryLicenceStatus(selectedProduct.Product);

                InitializeStartButton();
            }
        }

        #endregion Private Methods
    }
}
