/*
 * Adds a read-only description to a licence feature; FeatureMapping builds one for each product it
 * adds and returns it both as the plain AppFeature and, through GetDescription, as text.
 */
using Norlerex.License.Model;

namespace Norlerex.DCON.Common.Licence.Infrastructure.LicenceProvider
{
    /// <summary>
    /// AppFeature with an extra human-readable description for the overview window.
    /// </summary>
    public sealed class FeatureInfo : AppFeature
    {
        #region Public Properties

        /// <summary>
        /// Set once in the constructor; the base class receives only the other three arguments.
        /// </summary>
        public string Description { get; }

        #endregion Public Properties

        #region Public Constructors

        public FeatureInfo(int uniqueIdentifierForYourFeature, string nameOfYourFeature, string catalogueNumber, string description) : base(uniqueIdentifierForYourFeature, nameOfYourFeature, catalogueNumber)
        {
            this.Description = description;
        }

        #endregion Public Constructors
    }
}
