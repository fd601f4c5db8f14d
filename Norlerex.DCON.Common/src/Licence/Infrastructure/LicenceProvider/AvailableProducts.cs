namespace Norlerex.DCON.Common.Licence.Infrastructure.LicenceProvider
{
    public enum AvailableProducts
    {
        None,
        Complete
    }
}
