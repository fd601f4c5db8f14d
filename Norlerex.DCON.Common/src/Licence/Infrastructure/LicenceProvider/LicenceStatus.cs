namespace Norlerex.DCON.Common.Licence.Infrastructure.LicenceProvider
{
    /// <summary>
    /// None: never used; GracePeriodActive/Expired: the 30-day demo; Licenced: a valid key.
    /// </summary>
    public enum LicenceStatus
    {
        None,
        Licenced,
        GracePeriodActive,
        GracePeriodExpired
    }
}
