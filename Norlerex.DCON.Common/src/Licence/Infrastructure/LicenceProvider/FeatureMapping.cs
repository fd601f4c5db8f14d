/*
 * Maps products to their licence features and finds the product for an order number, using a
 * dictionary filled in the constructor with a single entry for Complete. The order number given by
 * OrderNumberOfAdsServer also serves as that entry's catalogue number.
 */
using Norlerex.Core.Base.Utilitites.Extensions;
using Norlerex.License.Model;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Norlerex.DCON.Common.Licence.Infrastructure.LicenceProvider
{
    public sealed class FeatureMapping : IFeatureMapping
    {
        /// <summary>
        /// Used as Complete's catalogue number and passed by the overview's StartServer to record
        /// usage.
        /// </summary>
        public uint OrderNumberOfAdsServer => 136244;

        private readonly IDictionary<AvailableProducts, FeatureInfo> Products = new ConcurrentDictionary<AvailableProducts, FeatureInfo>();

        public FeatureMapping()
        {
            this.Add(AvailableProducts.Complete, new FeatureInfo(251, "NORLEREX Connect", OrderNumberOfAdsServer.ToString(CultureInfo.InvariantCulture), "AST Communication, Beckhoff improvements, ..."));
        }

        private void Add(AvailableProducts product, FeatureInfo featureInfo)
        {
            Products.Add(product, featureInfo);
        }

        public AvailableProducts GetProductToOrderNumber(uint orderNumber)
        {
            // Compares each catalogue number with the decimal text of the order number: 136244
            // becomes "136244" and matches Complete.
            var featureInfo = Products.FirstOrDefault(x => x.Value.CatalogueNumber.IsTheSame(orderNumber.ToString(CultureInfo.InvariantCulture)));

            // With no match FirstOrDefault yields a default pair whose Value is null, which is why
            // Value and not Key is tested.
            if (featureInfo.Value != null)
            {
                return featureInfo.Key;
            }

            return AvailableProducts.None;
        }

        public AppFeature GetAppFeature(AvailableProducts product)
        {
            // The indexer throws KeyNotFoundException for products that were never added, such as
            // None.
            return Products[product];
        }

        public string GetDescription(AvailableProducts product)
        {
            return Products[product].Description;
        }
    }
}
