using System;

namespace nNorlerexGrid
{
    /// <summary>
    /// An attribute for a property to describe that the user isnt allowed to write something to
    /// this property if the vallue (e.g. an ENUM) is not the specified
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public class DependendEnabled : Attribute
    {
        /// <summary>
        /// on what property the description is depended on (property name)
        /// </summary>
        public string PropName { get; }
        /// <summary>
        /// the value for the other property where the description should be shown
        /// </summary>
        public object EnabledForValue { get; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="propName">
        /// Name of the property is depends on
        /// </param>
        /// <param name="enabledForValue">
        /// value which the description should is depened on
        /// values are separated by ','
        /// </param>
        /// <example>
        /// the description 'offset' of the property Parameter is only visible if the ENUM property Draw is set to 'endless'
        /// [DescriptionList("Inputfile", new[] { "Draw", "Parameter" })]
        /// [Description("Offset")]
        /// [DependendVisibility("Draw", "endless")]
        /// [DependendEnabled("Draw", "endless")]
        /// [CheckLimits(100, 5000)]
        /// public uint Offset { get; set; }
        /// </example>
        public DependendEnabled(string propName, object enabledForValue)
        {
            // Name of the controlling property; when its value does not match, this property is
            // read-only.
            this.PropName = propName;
            // Stored as given; any splitting of comma-separated values such as "endless,fixed" is
            // left to the consumer, nothing here parses it.
            this.EnabledForValue = enabledForValue;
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
                // Each instance is its own TypeId, so multiple DependendEnabled rules on a
                // property remain separate rather than being de-duplicated by attribute type.
                return this;
            }
        }
    }
}
