using Norlerex.License.Model;

namespace Norlerex.DCON.Common.Licence.Infrastructure.LicenceProvider
{
    public interface IFeatureMapping
    {
        uint OrderNumberOfAdsServer { get; }
        AvailableProducts GetProductToOrderNumber(uint orderNumber);
        AppFeature GetAppFeature(AvailableProducts product);
        string GetDescription(AvailableProducts product);
    }
}
