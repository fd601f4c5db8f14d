/*
 * A configuration row of Section, Key and Value, with value equality over all three fields. The ==
 * operator handles nulls and then defers to Equals, and GetHashCode mixes the same three fields so
 * equal entries hash alike.
 */
using Norlerex.Core.Base.Utilitites.Attributes;

namespace Norlerex.Core.Base.DataAccess.Excel.Crosscutting.Configuration.Persistence.Model
{
    public class ConfigurationEntry
    {
        public ConfigurationEntry()
        {
        }

        public ConfigurationEntry(string section, string key, string value)
        {
            Key = key;
            Section = section;
            Value = value;
        }

        [Order("Section", 0)]
        public string Section { get; set; }
        [Order("Key", 1)]
        public string Key { get; set; }
        [Order("Value", 2)]
        public string Value { get; set; }

        public override string ToString()
        {
            return $"{this.Section}-{this.Key}: {this.Value}";
        }

        /// <summary>
        /// Two null references, or the same reference, are equal; exactly one null gives false;
        /// otherwise Equals decides.
        /// </summary>
        public static bool operator ==(ConfigurationEntry value1, ConfigurationEntry value2)
        {
            if (ReferenceEquals(value1, value2))
            {
                return true;
            }

            if (value1 is null)
            {
                return false;
            }

            if (value2 is null)
            {
                return false;
            }

            return value1.Equals(value2);
        }

        public static bool operator !=(ConfigurationEntry value1, ConfigurationEntry value2)
        {
            return !(value1 == value2);
        }

        /// <summary>
        /// The exact runtime type must match, so a derived entry never equals a base one; the three
        /// strings are compared with ordinal, case-sensitive ==.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj) || GetType() != obj.GetType())
            {
                return false;
            }

            var value = (ConfigurationEntry)obj;

            if (this.Section != value.Section)
            {
                return false;
            }

            if (this.Key != value.Key)
            {
                return false;
            }

            if (this.Value != value.Value)
            {
                return false;
            }

            return true;
        }

        protected bool Equals(ConfigurationEntry other)
        {
            // The cast to object routes the call to the override; without it the call would bind
            // to this same overload and recurse.
            return this.Equals((object)other);
        }

        public override int GetHashCode()
        {
            // Null fields add zero, so an entry with all three null hashes to 0; each step
            // multiplies by 397 before XOR so field order affects the result.
            var hash = Section != null ? Section.GetHashCode() : 0;
            hash = (hash * 397) ^ (Key != null ? Key.GetHashCode() : 0);
            hash = (hash * 397) ^ (Value != null ? Value.GetHashCode() : 0);

            return hash;
        }
    }
}
