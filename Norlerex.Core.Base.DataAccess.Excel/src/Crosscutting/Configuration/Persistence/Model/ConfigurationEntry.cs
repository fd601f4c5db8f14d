/*
 * Holds one configuration setting, identified by section and key with a string value, and compares
 * entries by value across all three strings. The Order attributes tag Section, Key and Value with
 * positions 0, 1 and 2. The == and != operators route through Equals(object), and GetHashCode
 * mixes the same three fields, so equal entries always produce equal hashes.
 */
using Norlerex.Core.Base.Utilitites.Attributes;

namespace Norlerex.Core.Base.Crosscutting.Configuration.Persistence.Model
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
            => Section + "-" + Key + ": " + Value;

        public static bool operator ==(ConfigurationEntry value1, ConfigurationEntry value2)
        {
            // Same reference, including both operands null, counts as equal before either null
            // check runs.
            if (ReferenceEquals(value1, value2))
            {
                return true;
            }

            if (ReferenceEquals(value1, null))
            {
                return false;
            }

            if (ReferenceEquals(value2, null))
            {
                return false;
            }

            return value1.Equals(value2);
        }

        public static bool operator !=(ConfigurationEntry value1, ConfigurationEntry value2)
        {
            return !(value1 == value2);
        }


        public override bool Equals(object obj)
        {
            // Exact runtime type match, so an instance of a derived type never equals a plain
            // ConfigurationEntry, even with identical fields.
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            var other = (ConfigurationEntry) obj;
            if (Section != other.Section)
            {
                return false;
            }
            if (Key != other.Key)
            {
                return false;
            }
            if (Value != other.Value)
            {
                return false;
            }
            return true;
        }

        protected bool Equals(ConfigurationEntry other)
        {
            // Forwards to the object overload so both paths apply the same field-by-field rules.
            return Equals((object) other);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // A null field contributes 0, and unchecked lets the multiply by 397 wrap instead
                // of throwing: with field hashes s, k and v the result is ((s*397)^k)*397^v.
                var hashCode = Section != null ? Section.GetHashCode() : 0;
                hashCode = (hashCode*397) ^ (Key != null ? Key.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ (Value != null ? Value.GetHashCode() : 0);
                return hashCode;
            }
        }
    }
}
