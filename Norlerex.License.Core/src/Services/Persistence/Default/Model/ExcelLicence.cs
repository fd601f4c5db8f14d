using Norlerex.Core.Base.Utilitites.Attributes;
using Norlerex.License.Core.Model;
using System;

namespace Norlerex.License.Core.Services.Persistence.Default.Model
{
    /// <summary>
    /// represents a license line in an excel file
    /// </summary>
    public class ExcelLicence
    {
        /// <summary>
        /// gets or sets the featureid
        /// </summary>
        [OrderAttribute(Index = 0, Name = "Feature Id")]
        public int FeatureId { get; set; }

        /// <summary>
        /// gets or sets the featurename
        /// </summary>
        [OrderAttribute(Index = 1, Name = "Feature")]
        public string FeatureName { get; set; }

        /// <summary>
        /// gets or sets the ordernumber
        /// </summary>
        [OrderAttribute(Index = 2, Name = "Order Number")]
        public string OrderNumber { get; set; }

        /// <summary>
        /// gets or sets the requestkey
        /// </summary>
        [OrderAttribute(Index = 3, Name = "Request Key")]
        public string RequestKey { get; set; }

        /// <summary>
        /// gets or sets the unlocky key
        /// </summary>
        [OrderAttribute(Index = 4, Name = "Unlock Key")]
        public string UnlockKey { get; set; }

        /// <summary>
        /// gets or sets the first usage date
        /// </summary>
        [OrderAttribute(Index = 5, Name = "First Usage")]
        public DateTime? FirstUsage { get; set; }

        /// <summary>
        /// gets or sets the last usage date
        /// </summary>
        [OrderAttribute(Index = 6, Name = "Last Usage")]
        public DateTime? LastUsage { get; set; }

        /// <summary>
        /// gets or sets the last hash
        /// </summary>
        [OrderAttribute(Index = 7, Name = "Hash")]
        public string Hash { get; set; }

        /// <summary>
        /// converts the excelobject to an applicene
        /// </summary>
        /// <returns></returns>
        public AppLicence ConvertToAppLicence()
        {
            // feature id, name and order number travel together into the app feature; the
            // converter reads them back from the same three members, so both sides must change
            // together.
            AppFeature feature = new AppFeature(this.FeatureId, this.FeatureName, this.OrderNumber);
            // request and unlock keys are copied as they stand, including null or empty values; no
            // check happens here that they belong to each other.
            AppLicenceKeys keys = new AppLicenceKeys();
            keys.RequestKey = this.RequestKey;
            keys.UnlockKey = this.UnlockKey;

            // first and last usage stay nullable, so a row with empty usage cells gives a licence
            // with no usage dates rather than a default date.
            return new AppLicence(feature, keys)
            {
                FirstUsage = this.FirstUsage,
                LastUsage = this.LastUsage,
                Hash = this.Hash
            };
        }
    }
}
