/*
 * Exposes the SciChart runtime license text stored in the project resources.
 */
namespace Norlerex.Core.Base.Crosscutting.Licenses
{
    public static class SciChartLicense
    {
        public static string RunTimeLicence
        {
            get
            {
                return Resources.SciChartRunTimeLicense;
            }
        }
    }
}
