/*
 * Holds a licence date as four 16-bit values laid out in declaration order with 1-byte packing, so
 * the struct is an 8-byte block with no padding for native interop. Values are written through the
 * public underscore fields, and the properties only read them. Equality compares all four values,
 * and the hash folds them with multiply-by-397 and XOR inside unchecked, so overflow wraps rather
 * than throwing.
 */
using System;
using System.Runtime.InteropServices;

namespace Norlerex.License.Model.EzmAlgorithm
{
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct LicenseDate : IEquatable<LicenseDate>
    {
        public ushort _LicDjd;
        public ushort LicDjd
        {
            get { return _LicDjd; }
        }

        public ushort _LicDay;
        public ushort LicDay
        {
            get { return _LicDay; }
        }

        public ushort _LicMonth;
        public ushort LicMonth
        {
            get { return _LicMonth; }
        }

        public ushort _LicYear;
        public ushort LicYear
        {
            get { return _LicYear; }
        }


        public bool Equals(LicenseDate other)
        {
            return LicDjd == other.LicDjd && LicDay == other.LicDay && LicMonth == other.LicMonth &&
                   LicYear == other.LicYear;
        }

        public override bool Equals(object obj)
        {
            // A boxed struct is never null, so this check only rejects a null argument.
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            return obj is LicenseDate date && Equals(date);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = LicDjd.GetHashCode();
                hashCode = (hashCode * 397) ^ LicDay.GetHashCode();
                hashCode = (hashCode * 397) ^ LicMonth.GetHashCode();
                hashCode = (hashCode * 397) ^ LicYear.GetHashCode();
                return hashCode;
            }
        }
    }
}
