/*
 * Builds the licence overview view model with one entry per product and shows its window as a
 * modal dialog through the calling thread's dispatcher. The caller stays blocked until the dialog
 * closes.
 */
using System.Windows.Threading;
using Norlerex.DCON.Common.Licence.Infrastructure;
using Norlerex.DCON.Common.Licence.Infrastructure.LicenceProvider;
using Norlerex.DCON.Common.Licence.Ui.MainUi;

namespace Norlerex.DCON.Common.Licence
{
    public sealed class LicenceWindowDisplayer : ILicenceWindowDisplayer
    {
        public void ShowLicenceWindowModal(IDefaultLicenceProvider licenceProvider,
            IFeatureMapping featureMapping)
        {
            var viewModel = CreateViewModel(licenceProvider, featureMapping);
            var window = new LicenceOverview(viewModel);


            var currentDispatcher = Dispatcher.CurrentDispatcher;
            // ShowDialog returns only after the window closes, for example when its start button
            // sets DialogResult, so ShowLicenceWindowModal does not return before then.
            currentDispatcher?.Invoke(() =>
            {
                window.ShowDialog();
            });
        }

        private static LicenceOverviewViewModel CreateViewModel(
            IDefaultLicenceProvider licenceProvider,
            IFeatureMapping featureMapping)
        {
            var viewModel = new LicenceOverviewViewModel(licenceProvider, featureMapping);
            // Each product gets its own LicenceStatusUiProvider over the same licence provider,
            // and the list order follows AllProducts.Products.
            foreach (var product in AllProducts.Products)
            {
                var productInfo = new ProductInfo(
                    product, 
                    new LicenceStatusUiProvider(licenceProvider),
                    featureMapping,
                    licenceProvider);
                viewModel.Products.Add(productInfo);
            }
            return viewModel;
        }
    }
}
