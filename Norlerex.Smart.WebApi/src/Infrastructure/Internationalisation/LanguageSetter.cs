/*
 * Makes one culture, built from the given ISO code, the default for new threads and the current
 * culture and UI culture of the calling thread. An unknown code makes the CultureInfo constructor
 * throw before any setting changes.
 */
using System.Globalization;
using System.Threading;

namespace Norlerex.Smart.WebApi.Infrastructure.Internationalisation;

public static class LanguageSetter
{
    public static void SetLanguage(string isoCode)
    {
        var cultureInfo = new CultureInfo(isoCode);

        // The default properties affect only threads with no culture of their own; the lines below
        // change the calling context as well.
        CultureInfo.DefaultThreadCurrentCulture = cultureInfo;
        CultureInfo.DefaultThreadCurrentUICulture = cultureInfo;
        CultureInfo.CurrentCulture = cultureInfo;
        CultureInfo.CurrentUICulture = cultureInfo;

        Thread.CurrentThread.CurrentCulture = cultureInfo;
        Thread.CurrentThread.CurrentUICulture = cultureInfo;
    }
}
