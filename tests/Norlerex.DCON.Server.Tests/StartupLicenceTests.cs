using Norlerex.Core.Base.DataAccess.FileSystem;
using Norlerex.Core.Base.Utilitites.DateAndTime.DateTimeProvider;
using Norlerex.DCON.Common.Licence;
using Norlerex.DCON.Common.Licence.Infrastructure;
using Norlerex.DCON.Common.Licence.Infrastructure.LicenceProvider;
using Norlerex.DCON.Common.Licence.Threads;
using Norlerex.License.Core.Services.Licence.EzmAlgorithm;
using Norlerex.License.Core.Services.Persistence.Default;
using Norlerex.License.Model.EzmAlgorithm.V1Algorithm;
using Xunit;

namespace Norlerex.DCON.Server.Tests
{
    public class StartupLicenceTests
    {
        /// <summary>Also where the window cannot be created (no WPF, as under Mono).</summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void Start_OnAMachineWithoutDemo_AsksForTheLicenceWindowAndKeepsTheServerShut(bool windowCannotBeCreated)
        {
            var user = NorlerexFolders.UnitTest();
            var system = NorlerexFolders.UnitTest();
            var backup = new LicenceBackupFileProvider(user, system);
            var provider = new DefaultLicenceProvider(new EzmLicenceService(new EzmV1LicenseAlgorithm()),
                new DefaultPersistence(user), new DefaultPersistence(system), new FeatureMapping(), new DefaultDateTimeProvider(), backup);
            var window = new ClosedWindow(windowCannotBeCreated);
            var startup = new StartupLicence(provider, new VerifyLicenceThread(provider, window, int.MaxValue), window, new FeatureMapping(), backup);

            startup.Start();

            Assert.Equal(1, window.Shown);
            Assert.False(startup.IsAdsServerLicencedOrInDemo());
        }

        [Fact]
        public void DemoReminder_WhereTheWindowCannotBeCreated_ComesAgain()
        {
            var user = NorlerexFolders.UnitTest();
            var system = NorlerexFolders.UnitTest();
            var provider = new DefaultLicenceProvider(new EzmLicenceService(new EzmV1LicenseAlgorithm()), new DefaultPersistence(user),
                new DefaultPersistence(system), new FeatureMapping(), new DefaultDateTimeProvider(), new LicenceBackupFileProvider(user, system));
            provider.CreateNewRequestKey(AvailableProducts.Complete);
            provider.PropagateProductUsage(new FeatureMapping().OrderNumberOfAdsServer);
            var window = new ClosedWindow(true);
            using var reminder = new VerifyLicenceThread(provider, window, 50);

            reminder.Start();

            for (var wait = 0; window.Shown < 2 && wait < 100; wait++) System.Threading.Thread.Sleep(50);
            Assert.True(window.Shown >= 2);
        }

        /// <summary>The licence overview closed without Start Demo.</summary>
        private sealed class ClosedWindow : ILicenceWindowDisplayer
        {
            private readonly bool CannotBeCreated;

            public ClosedWindow(bool cannotBeCreated) => CannotBeCreated = cannotBeCreated;

            public int Shown { get; private set; }

            public void ShowLicenceWindowModal(IDefaultLicenceProvider licenceProvider, IFeatureMapping featureMapping)
            {
                Shown++;
                if (CannotBeCreated) throw new System.TypeLoadException("LicenceOverview");
            }
        }
    }
}
