/*
 * Runs the startup licence sequence for the complete product. It first makes sure a request key
 * exists, and shows the licence window when the product is not fully licensed. It then stops
 * unless the status is licensed or in grace period. After that it records demo usage, backs up the
 * data file when fully licensed, and starts the verification thread while any product is in grace
 * period. Each check queries the provider anew, so a licence entered in the window is seen by the
 * later steps.
 */
using Norlerex.DCON.Common.Licence.Infrastructure;
using Norlerex.DCON.Common.Licence.Infrastructure.LicenceProvider;
using Norlerex.DCON.Common.Licence.Threads;
using System;
using System.Linq;

namespace Norlerex.DCON.Common.Licence
{
    public sealed class StartupLicence
    {
        public StartupLicence(
            IDefaultLicenceProvider licenceProvider,
            VerifyLicenceThread verifyLicenceThread,
            ILicenceWindowDisplayer licenceWindowDisplayer,
            IFeatureMapping featureMapping,
            ILicenceBackupFileProvider backupFileProvider)
        {
            LicenceProvider = licenceProvider;
            VerifyLicenceThread = verifyLicenceThread;
            LicenceWindowDisplayer = licenceWindowDisplayer;
            FeatureMapping = featureMapping;
            BackupFileProvider = backupFileProvider;
        }

        private void Init()
        {
            // The lock is static, so the look-up and the key creation run as one step even across
            // several StartupLicence objects.
            lock (MyLock)
            {
                var completeProduct = LicenceProvider.GetItem(AvailableProducts.Complete);
                if (completeProduct == null)
                {
                    LicenceProvider.CreateNewRequestKey(AvailableProducts.Complete);
                }
            }
        }

        public void Start()
        {
            Init();

            // A failed query is retried once after a recovery attempt. If it still fails, this
            // yields false and the window is shown.
            bool licenceed = IsAdsServerLicenced();
            if (!licenceed)
            {
                try
                {
                    LicenceWindowDisplayer.ShowLicenceWindowModal(LicenceProvider, FeatureMapping);
                }
                catch (TypeLoadException e)
                {
                    // Where the window cannot be created (no WPF, as under Mono) the start goes on
                    // to the status check below, as after a failed query.
                    FormFunctions.LoggerItemAddEx("[StartupLicence] Licence window not shown: " + e.Message, LogMessageType.Error);
                }
            }

            try
            {
                // This is queried after the window closes. A status that is neither licensed nor
                // grace period, or a query that throws, ends the start here, so no usage, backup
                // or thread follows.
                var adsServerLicensedOrInDemoPeriodActive = IsAdsServerLicencedOrInDemo();
                if(!adsServerLicensedOrInDemoPeriodActive)
                {
                    return;
                }
            }
            catch
            {
                return;
            }


            // Example: status GracePeriodActive passes the check above, so usage is propagated
            // here and the backup below is skipped.
            if (IsInDemo())
            {
                LicenceProvider.PropagateProductUsage(FeatureMapping.OrderNumberOfAdsServer);
            }

            if (IsLicenced())
            {
                // Only a fully licensed status leads to a backup of the data file.
                BackupFileProvider.CreateBackupOfDatFile();
            }

            StartLicenceThreadIfAnySoftwareIsInGracePeriod();
        }

        /// <summary>
        /// Exceptions from the query are not caught here, and Start treats one as a failed check.
        /// </summary>
        public bool IsAdsServerLicencedOrInDemo()
        {
            var completeProductLicenceStatus = LicenceProvider.QueryLicenceStatus(AvailableProducts.Complete);

            var result = completeProductLicenceStatus == LicenceStatus.Licenced ||
                         completeProductLicenceStatus == LicenceStatus.GracePeriodActive;

            return result;
        }

        private bool IsLicenced()
        {
            var completeProductLicenceStatus = LicenceProvider.QueryLicenceStatus(AvailableProducts.Complete);

            var result = completeProductLicenceStatus == LicenceStatus.Licenced;

            return result;
        }

        private bool IsInDemo()
        {
            var completeProductLicenceStatus = LicenceProvider.QueryLicenceStatus(AvailableProducts.Complete);

            var result = completeProductLicenceStatus == LicenceStatus.GracePeriodActive;

            return result;
        }

        private void StartLicenceThreadIfAnySoftwareIsInGracePeriod()
        {
            if (AnyPlugInIsInGracePeriod())
            {
                VerifyLicenceThread.Start();
            }
        }

        private bool IsAdsServerLicenced()
        {
            try
            {
                var completeProductLicence =
                    LicenceProvider.QueryLicenceStatus(AvailableProducts.Complete);
                return completeProductLicence == LicenceStatus.Licenced;
            }
            catch
            {
                // After a failing query, recovery of the data file is tried and the status is
                // queried once more. A second failure yields false.
                BackupFileProvider.TryRecoverProductDatFile();
                try
                {
                    var completeProductLicence =
                        LicenceProvider.QueryLicenceStatus(AvailableProducts.Complete);
                    return completeProductLicence == LicenceStatus.Licenced;
                }
                catch
                {
                    return false;
                }
            }
        }

        private bool AnyPlugInIsInGracePeriod()
        {
            // This queries every product in AllProducts.Products, and Any stops at the first one
            // in grace period. An empty product list yields false, so no thread starts.
            bool anyPlugInIsNotLicenced = AllProducts.Products.Select(plugin => LicenceProvider.QueryLicenceStatus(plugin))
                .Any(status => status == LicenceStatus.GracePeriodActive);
            return anyPlugInIsNotLicenced;
        }

        private readonly IDefaultLicenceProvider LicenceProvider;
        private readonly VerifyLicenceThread VerifyLicenceThread;
        private readonly ILicenceWindowDisplayer LicenceWindowDisplayer;
        private readonly IFeatureMapping FeatureMapping;
        private readonly ILicenceBackupFileProvider BackupFileProvider;
        private static readonly object MyLock = new object();
    }
}
