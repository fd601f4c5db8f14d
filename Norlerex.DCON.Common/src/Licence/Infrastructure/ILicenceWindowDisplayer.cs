using Norlerex.DCON.Common.Licence.Infrastructure.LicenceProvider;

namespace Norlerex.DCON.Common.Licence.Infrastructure
{
    public interface ILicenceWindowDisplayer
    {
        void ShowLicenceWindowModal(IDefaultLicenceProvider licenceProvider, IFeatureMapping featureMapping);
    }
}
