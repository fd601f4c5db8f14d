/*
 * Answers licence questions per product by mapping the product to its feature and looking up the
 * stored licence, with the all-user store first and then the older one-user store. A valid licence
 * counts as licenced; otherwise a 30-day demo period runs from the licence's first-usage date.
 * Writes go to the all-user store and are followed by a backup of the Product.dat files. A failed
 * read triggers a restore from backup and one retry. A static lock shared by all instances guards
 * the lookups and the usage update.
 */
using Norlerex.Core.Base.Utilitites.DateAndTime.DateTimeProvider;
using Norlerex.License.Model;
using Norlerex.License.Core.Services.Licence;
using Norlerex.License.Core.Services.Persistence;
using System;
using System.Diagnostics;

namespace Norlerex.DCON.Common.Licence.Infrastructure.LicenceProvider
{
    public sealed class DefaultLicenceProvider : IDefaultLicenceProvider
    {
        #region Private Fields

        /// <summary>
        /// Pattern handed to GenerateRequestKey when a new request key is created.
        /// </summary>
        private const AppLicencePattern RequestKeyPattern = (AppLicencePattern)4;

        private readonly ILicenceService LicenceService;

        private readonly ILicencePersistence LicencePersistenceOneUser;

        private readonly IFeatureMapping FeatureMapping;

        private readonly IDateTimeProvider DateTimeProvider;

        private readonly ILicencePersistence LicencePersistenceAllUser;

        private readonly ILicenceBackupFileProvider BackupFileProvider;
        public static readonly object LockObj = new object();

        #endregion Private Fields

        #region Public Constructors

        public DefaultLicenceProvider(ILicenceService licenceService, ILicencePersistence licencePersistenceOneUserOneUser, ILicencePersistence licencePersistenceAllUser, IFeatureMapping featureMapping, IDateTimeProvider dateTimeProvider, ILicenceBackupFileProvider backupFileProvider)
        {
            LicencePersistenceAllUser = licencePersistenceAllUser;
            LicenceService = licenceService;
            LicencePersistenceOneUser = licencePersistenceOneUserOneUser;
            FeatureMapping = featureMapping;
            DateTimeProvider = dateTimeProvider;
            BackupFileProvider = backupFileProvider;
        }

        #endregion Public Constructors

        public AppLicence GetItem(AvailableProducts product)
        {
            // Returns null when neither store holds a licence for the product's feature.
            var appLicence = this.LicenseOrDefault(FeatureMapping.GetAppFeature(product));
            return appLicence;
        }

        #region Public Methods

        public LicenceStatus QueryLicenceStatus(AvailableProducts product)
        {
            // Throws ArgumentOutOfRangeException when no licence record exists, so a record, for
            // example one made by CreateNewRequestKey, must be stored before status can be asked.
            var appLicence = this.EnsureLicence(product);

            string errorCode;

            // Order of checks: a valid licence wins. No first-usage date means None. An elapsed
            // demo means GracePeriodExpired. Anything else is GracePeriodActive. Each check reads
            // the store again.
            if (LicenceService.Validator.IsValid(appLicence, out errorCode))
            {
                return LicenceStatus.Licenced;
            }

            if (this.WasPluginAlreadyUsed(product) == false) return LicenceStatus.None;

            if (this.CanUseDemoMode(product) == false) return LicenceStatus.GracePeriodExpired;

            return LicenceStatus.GracePeriodActive;
        }

        private AppLicence EnsureLicence(AvailableProducts product)
        {
            var appLicence = GetItem(product);

            if (appLicence == null)
            {
                Debugger.Break();
                throw new ArgumentOutOfRangeException(nameof(product));
            }

            return appLicence;
        }

        public AppLicence CreateNewRequestKey(AvailableProducts product)
        {
            // The fresh licence carries only the feature; the service adds the request key before
            // it is saved and the dat files are backed up, without taking LockObj.
            var appLicence = new AppLicence(FeatureMapping.GetAppFeature(product));
            LicenceService.GenerateRequestKey(appLicence, RequestKeyPattern);
            LicencePersistenceAllUser.AddOrUpdate(appLicence);
            BackupFileProvider.CreateBackupOfDatFile();

            return appLicence;
        }



        public bool IsAllowedToUseProductive(uint orderNumber)
        {

            var product = FeatureMapping.GetProductToOrderNumber(orderNumber);
            var status = this.QueryLicenceStatus(product);
            // None does not allow use, so a first usage must be recorded through
            // PropagateProductUsage before this returns true for an unlicensed product.
            return status == LicenceStatus.GracePeriodActive || status == LicenceStatus.Licenced;
        }

        public void PropagateProductUsage(uint orderNumber)
        {
            var product = FeatureMapping.GetProductToOrderNumber(orderNumber);
            // Needs a stored licence; a null result here throws at the FirstUsage check.
            var appLicence = this.LicenseOrDefault(FeatureMapping.GetAppFeature(product));

            if (appLicence.FirstUsage == null)
            {
                // FirstUsage is set once, to midnight of the current day; a first call at 14:30 on
                // 1 March stores 1 March 00:00.
                appLicence.FirstUsage = DateTime.Today;
            }

            // LastUsage is refreshed on every call and keeps the full time of day.
            appLicence.LastUsage = DateTime.Now;

            lock (LockObj)
            {
                // Save and backup run together under the shared lock so a lookup in
                // LicenseOrDefault cannot interleave with them.
                LicencePersistenceAllUser.AddOrUpdate(appLicence);
                BackupFileProvider.CreateBackupOfDatFile();
            }
        }

        public bool CanUseDemoMode(AvailableProducts product)
        {
            var firstUsage = this.GetFirstUsage(product);
            if (!firstUsage.HasValue) return true;

            // The demo ends 30 days after FirstUsage on the provider's clock: FirstUsage 1 March
            // 00:00 gives an end at 31 March 00:00.
            if (DateTimeProvider.CurrentDateTime >= firstUsage.Value.AddDays(30)) return false;

            // A local clock at or before the first-usage date, such as one set back, also ends the
            // demo.
            if (DateTime.Now <= firstUsage) return false;

            return true;
        }

        public int GetRemainingDays(AvailableProducts product)
        {
            var firstUsage = this.GetFirstUsage(product);
            // A demo that has not started reports the full 30 days.
            if (!firstUsage.HasValue) return 30;

            var expiredDate = firstUsage.Value.AddDays(30);

            // Counts whole calendar days: FirstUsage 1 March gives expiry 31 March, so on 10 March
            // this returns 21; after expiry the value turns negative.
            var remaining = expiredDate.Date - DateTime.Now.Date;

            return remaining.Days;
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Was the product already used at all ?
        /// </summary>
        private bool WasPluginAlreadyUsed(AvailableProducts product)
        {
            var firstUsage = GetFirstUsage(product);
            if (!firstUsage.HasValue) return false;

            return true;
        }

        private DateTime? GetFirstUsage(AvailableProducts product)
        {
            var appLicence = this.LicenseOrDefault(FeatureMapping.GetAppFeature(product));
            // Null when no licence is stored, which callers read as not yet used.
            return appLicence?.FirstUsage;
        }

        private AppLicence LicenseOrDefault(AppFeature feature)
        {
            AppLicence result = null;
            int tryCount = 0;
            lock (LockObj)
            {
                // At most two attempts, with tryCount 0 and then 1. If both throw, the method
                // returns whatever result last held, which is null unless a lookup succeeded
                // before the throw.
                while (tryCount++ < 2)
                {
                    try
                    {
                        result = LicencePersistenceAllUser.FindOrDefault(feature);

                        if (result == null)
                        {
                            // we search for old license files.
                            result = LicencePersistenceOneUser.FindOrDefault(feature);
                        }
                        else
                        {
                            // A backup is taken after each successful all-user read, so the .bac
                            // files follow the last readable dat file.
                            BackupFileProvider.CreateBackupOfDatFile();
                        }

                        return result;
                    }
                    catch
                    {
                        Debugger.Break();
                        // Restores the dat files from backup before the loop tries the lookup once
                        // more.
                        BackupFileProvider.TryRecoverProductDatFile();
                    }
                }
            }


            return result;
        }

        #endregion Private Methods
    }
}
