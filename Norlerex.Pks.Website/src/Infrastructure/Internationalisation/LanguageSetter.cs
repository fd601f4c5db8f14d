/*
 * Switches the process to one culture: the defaults for threads without their own culture, plus
 * the calling thread's culture and UI culture. An unknown isoCode makes the CultureInfo
 * constructor throw CultureNotFoundException before anything changes.
 */
namespace Norlerex.Pks.Website.Infrastructure.Internationalisation;

using System.Globalization;
using System.Threading;

public static class LanguageSetter
{
    public static void SetLanguage(string isoCode)
    {
        var culture = new CultureInfo(isoCode);

        CultureInfo.DefaultThreadCurrentCulture = culture;
        CultureInfo.DefaultThreadCurrentUICulture = culture;

        CultureInfo.CurrentCulture = culture;
        CultureInfo.CurrentUICulture = culture;

        Thread.CurrentThread.CurrentCulture = culture;
        Thread.CurrentThread.CurrentUICulture = culture;
    }
}
