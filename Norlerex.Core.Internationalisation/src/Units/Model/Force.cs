using Norlerex.Core.Internationalisation.Units.Infrastructure;

namespace Norlerex.Core.Internationalisation.Units.Model
{
	/// <summary>
	/// Force is stored in newtons. Other formats convert on the way in and out.
	/// </summary>
	public class Force : IUnit
	{
		public Force()
		{
		}

		/// <summary>
		/// The value must already be in newtons, because the base conversion is the identity.
		/// </summary>
		public Force(decimal value) : this(value, ForceUnits.BaseFormat)
		{
		}

		public Force(decimal value, UnitDescription formatOfValue)
		{
			// Only the converted base value is stored. The source format is not kept.
			ValueInBaseUnit = formatOfValue.ToBaseUnit(value);
		}

		public decimal ValueInBaseUnit { get; set; }

		public FormatedUnit ConvertToFormat()
		{
			// Returns the value in newtons without converting it.
			return new FormatedUnit(ForceUnits.BaseFormat, ValueInBaseUnit);
		}
		public FormatedUnit ConvertToFormat(UnitDescription targetFormat)
		{
			// The target format performs the conversion from newtons.
			return new FormatedUnit(targetFormat, this.ValueInBaseUnit);
		}
		public UnitDescription BaseFormat => ForceUnits.BaseFormat;

		public IUnit Clone()
		{
			// The base format is the identity, so the copy holds the same number.
			return new Force(this.ValueInBaseUnit, this.BaseFormat);
		}

		#region Operators
		/// <summary>Equals operator</summary>
		/// <param name="value1">first value</param>
		/// <param name="value2">second value</param>
		/// <returns>If left is equal right</returns>
		public static bool operator ==(Force value1, Force value2)
		{
			// If values is ref-same, return true
			if (ReferenceEquals(value1, value2))
				return true;

			// If either value is null, return false
			if (value1 is null)
				return false;
			// Both-null was already caught by ReferenceEquals, so one null side means the values
			// differ.
			if (value2 is null)
				return false;

			// Compares the base value in newtons, so 1 kgf created via KilogrammForce equals a
			// value near 9.80665 N only if the decimals match exactly.
			return value1.Equals(value2);
		}

		/// <summary>Not-Equals operator</summary>
		/// <param name="value1">first value</param>
		/// <param name="value2">second value</param>
		/// <returns>If left isn't equal right</returns>
		public static bool operator !=(Force value1, Force value2)
		{
			// Reuses == so null handling stays consistent.
			return !(value1 == value2);
		}

		/// <summary>Equals for double to point</summary>
		/// <param name="obj">Point to verify</param>
		/// <returns>Equal</returns>
		public override bool Equals(object? obj)
		{
			// Requires the exact runtime type, so subclasses never compare equal.
			if (obj is null || GetType() != obj.GetType())
				return false;

			var other = (Force)obj;

			// Exact decimal equality, with no tolerance for rounding from unit conversion.
			return ValueInBaseUnit == other.ValueInBaseUnit;
		}

		/// <summary>
		/// HasCode für point
		/// </summary>
		/// <returns>HasCode</returns>
		public override int GetHashCode()
		{
#pragma warning disable CA1307 // Specify StringComparison for clarity
			// Uses the same field as Equals, keeping hashing consistent with equality.
			return ValueInBaseUnit.GetHashCode();
#pragma warning restore CA1307 // Specify StringComparison for clarity
		}

		/// <summary>
		/// Minus operator to point
		/// </summary>
		/// <param name="value1">Left to add</param>
		/// <param name="value2">Right to add</param>
		/// <returns>Left minus right</returns>
		public static Force operator -(Force value1, Force value2)
		{
			// Works on newton values. A null operand throws.
			return new Force(value1.ValueInBaseUnit - value2.ValueInBaseUnit);
		}

		/// <summary>
		/// Add operator to point
		/// </summary>
		/// <param name="value1">Left to add</param>
		/// <param name="value2">Right to add</param>
		/// <returns>Left plus right</returns>
		public static Force operator +(Force value1, Force value2)
		{
			// Decimal overflow throws OverflowException.
			return new Force(value1.ValueInBaseUnit + value2.ValueInBaseUnit);
		}

		/// <summary>
		/// Multiply operator to point
		/// </summary>
		/// <param name="value1">Left</param>
		/// <param name="value2">Right</param>
		/// <returns>Left multiplyed by right</returns>
		public static Force operator *(Force value1, Force value2)
		{
			return new Force(value1.ValueInBaseUnit * value2.ValueInBaseUnit);
		}

		/// <summary>
		/// Divide operator to point
		/// </summary>
		/// <param name="value1">Left</param>
		/// <param name="value2">Right</param>
		/// <returns>Left divides by right</returns>
		public static Force operator /(Force value1, Force value2)
		{
			// Dividing by zero newtons throws DivideByZeroException.
			return new Force(value1.ValueInBaseUnit / value2.ValueInBaseUnit);
		}
		#endregion Operators

		/// <summary>
		/// ToString vom Wert
		/// </summary>
		/// <returns>Wert in String</returns>
		public override string? ToString()
		{
			// Prints newtons without a unit symbol, using the current culture.
			return $"{ValueInBaseUnit}";
		}
	}

}
