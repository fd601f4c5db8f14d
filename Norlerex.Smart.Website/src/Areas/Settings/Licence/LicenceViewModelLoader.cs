/*
 * Builds the licence page model from the demo licence service. LoadViewModel creates an empty
 * model, and FillLicence awaits the licence information and copies the runtime flag into it. The
 * test-licence figures are copied only when the runtime is not licenced.
 */
using Norlerex.Smart.Services.Hardware.Internal.Demo;
using System.Threading.Tasks;
namespace Norlerex.Smart.Website.Areas.Settings.Licence
{
    public class LicenceViewModelLoader
    {
        private readonly IDemoLicenceService DemoLicence;

        public LicenceViewModelLoader(
            IDemoLicenceService demoLicence)
        {
            DemoLicence = demoLicence;
        }



        public async Task<LicenceViewModel> LoadViewModel()
        {
            var returnValue = new LicenceViewModel();
            await FillLicence(returnValue);
            return returnValue;
        }

        private async Task FillLicence(LicenceViewModel returnValue)
        {
            var demolicence = await DemoLicence.GetLicenceInformation();
            returnValue.IsRuntimeLicenced = demolicence.IsRuntimeVersionLicenced;
            // This value is not read from the service; it is set to the fixed string "?" whatever
            // the service returns.
            returnValue.RuntimeLicencedFor = "?";
            // When the runtime is licenced, these three properties stay at their defaults: false,
            // 0 and DateTime.MinValue.
            if (!returnValue.IsRuntimeLicenced)
            {
                returnValue.DaysRemainingInTestLicence = demolicence.ValidDaysRemainingForDemoLicence;
                returnValue.TestsRemainingUntil = demolicence.DemoLicenceValidTill;
                returnValue.IsTestLicence = demolicence.IsValid;
            }
        }


    }
}
