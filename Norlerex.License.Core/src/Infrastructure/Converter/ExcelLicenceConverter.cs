/*
 * Flattens an AppLicence into one ExcelLicence row, copying the feature id, name and catalogue
 * number, both keys, the usage dates and the hash; ExcelLicence.ConvertToAppLicence passes the
 * same eight values into a new AppLicence.
 */
using Norlerex.License.Core.Model;
using Norlerex.License.Core.Services.Persistence.Default.Model;
using System;

namespace Norlerex.License.Core.Infrastructure.Converter
{
    /// <summary>
    /// converts appllicence to excellicense objects
    /// </summary>
    public static class ExcelLicenceConverter
    {
        /// <summary>
        /// converts appllicence to excellicense objects
        /// </summary>
        /// <param name="appLicence"></param>
        public static ExcelLicence ConvertToExcelLicence(this AppLicence appLicence)
        {
            // Feature and LicenceKeys are read without null checks, so a licence lacking either,
            // or a null appLicence, throws NullReferenceException.
            return new ExcelLicence()
            {
                FeatureId = appLicence.Feature.UniqueIdentifierForYourFeature,
                FeatureName = appLicence.Feature.NameOfYourFeature,
                OrderNumber = appLicence.Feature.CatalogueNumber,
                RequestKey = appLicence.LicenceKeys.RequestKey,
                UnlockKey = appLicence.LicenceKeys.UnlockKey,
                FirstUsage = appLicence.FirstUsage,
                LastUsage = appLicence.LastUsage,
                Hash = appLicence.Hash
            };
        }
    }
}
