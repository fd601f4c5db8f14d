using System;

namespace nNorlerexGrid
{
    /// <summary>
    /// Attribute to describe if depending properties should be visible
    /// depending on the value of this property
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public class DependendVisibility : Attribute
    {
        public string PropName { get; }
        /// <summary>
        /// Compared against the other property's value; for enums the attribute argument type must
        /// match how the caller compares.
        /// </summary>
        public object VisibleForValue { get; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="propName">
        /// the property that is hidden depending on my value
        /// </param>
        /// <param name="visibleForValue">
        /// the value where this property is deepend on
        /// </param>
        public DependendVisibility(string propName, object visibleForValue)
        {
            // Plain property name string, not checked here against existing properties.
            this.PropName = propName;
            this.VisibleForValue = visibleForValue;
        }

        // should be overided because of System.Attribute.TypeIdentifier
        /// <summary>
        /// should be overided because of System.Attribute.TypeIdentifier
        /// </summary>
        /// <returns>
        /// this
        ///</returns>
        public override object TypeId
        {
            get
            {
                // Per-instance TypeId keeps each of several visibility rules on one property;
                // without it they would collapse to one per type.
                return this;
            }
        }
    }
}
