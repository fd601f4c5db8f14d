/*
 * Startup step at position 10 that creates a default licence request key only when none exists
 * yet, so later startups keep the existing key.
 */
using Norlerex.DrariNo.Integration.Views.LicenceActivation;

namespace Norlerex.DrariNo.Integration.Infrastructure.Startup.Steps
{
    public class LicenceGenerateRequestKeyAtFirstStartup : IStartupStep
    {
        private readonly IActivationHelper ActivationHelper;

        public LicenceGenerateRequestKeyAtFirstStartup(IActivationHelper activationHelper)
        {
            ActivationHelper = activationHelper;
        }

        public int Step => 10;
        public void Execute()
        {
            if (ActivationHelper.HasRequestKey) return;
            ActivationHelper.CreateDefaultRequestKey();
        }
    }
}
