/*
 * Represents one row of the licence overview: a product, its licence status and a description
 * built from the order number and description text. Status is queried once in the constructor and
 * set again by the overview after activation. Its setter also signals LicenceStatusUi, whose
 * getter asks the provider afresh on each read, so the demo-days text is computed each time it is
 * read.
 */
using Norlerex.DCON.Common.Licence.Infrastructure;
using Norlerex.DCON.Common.Licence.Infrastructure.LicenceProvider;
using Norlerex.Wpf.Standard.Base.ViewModel;
using System;

namespace Norlerex.DCON.Common.Licence.Ui.MainUi
{
    public class ProductInfo : ViewModelBase
    {
        #region Private Fields

        private readonly LicenceStatusUiProvider LicenceStatusUiProvider;

        private LicenceStatus _Status;

        private string _Description;

        private LicenceStatusUi _LicenceStatusUi;

        #endregion Private Fields

        #region Public Properties

        public AvailableProducts Product { get; }

        public LicenceStatus Status
        {
            get
            {
                return this._Status;
            }

            set
            {
                this._Status = value;
                NotifyPropertyChanged("Status");
                NotifyPropertyChanged("LicenceStatusUi");
            }
        }

        public string Description
        {
            get
            {
                return this._Description;
            }

            set
            {
                this._Description = value;
                NotifyPropertyChanged("Description");
            }
        }

        public LicenceStatusUi LicenceStatusUi
        {
            get
            {
                // Overwrites the backing field on every read, so a value assigned through the
                // setter lasts only until the next read.
                _LicenceStatusUi = this.LicenceStatusUiProvider.Get(this.Status, this.Product);
                return _LicenceStatusUi;
            }

            set { _LicenceStatusUi = value; NotifyPropertyChanged("LicenceStatusUi"); }
        }

        #endregion Public Properties

        #region Public Constructors

        public ProductInfo(AvailableProducts product, LicenceStatusUiProvider licenceStatusUiProvider, IFeatureMapping mapper, IDefaultLicenceProvider licenceProvider)
        {
            this.Product = product;
            this.LicenceStatusUiProvider = licenceStatusUiProvider;

            // Going through the setter raises change notifications for Status and LicenceStatusUi.
            Status = licenceProvider.QueryLicenceStatus(product);

            // With FeatureMapping this yields "Order number: 136244", a line break, then the
            // Complete product's description text.
            Description = "Order number: " + mapper.GetAppFeature(product).CatalogueNumber + Environment.NewLine +
                    "Description: " + mapper.GetDescription(product);
        }

        #endregion Public Constructors
    }
}
