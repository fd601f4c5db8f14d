using System;

namespace nNorlerexGrid
{
    /// <summary>
    /// attribute to describe what value is necessary to the property
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public class DependendValidator : Attribute
    {
        /// <summary>
        /// Name of the dependent property, matched by string; a rename does not update it.
        /// </summary>
        public string PropName { get; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="propName">
        /// property name that depend on this property
        /// </param>
        public DependendValidator(string propName)
        {
            this.PropName = propName;
        }

        // should be overided because of System.Attribute.TypeIdentifier
        /// <summary>
        /// should be overided because of System.Attribute.TypeIdentifier
        /// </summary>
        /// <returns>
        /// this
        /// </returns>
        public override object TypeId
        {
            get
            {
                // Returning the instance makes every attribute distinct, so several
                // DependendValidator markers on one property survive reflection instead of being
                // merged into one by type.
                return this;
            }
        }
    }
}
