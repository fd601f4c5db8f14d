using Norlerex.Core.Internationalisation.Units.Infrastructure;

namespace Norlerex.Core.Internationalisation.Units.Model
{
	/// <summary>
	/// Length is stored in millimetres. The inch format converts on the way in and out.
	/// </summary>
	public class Length : IUnit
	{
		public Length()
		{
		}

		/// <summary>
		/// The value must already be in millimetres, because the base conversion is the identity.
		/// </summary>
		public Length(decimal value) : this(value, LengthUnits.BaseFormat)
		{
		}

		public Length(decimal value, UnitDescription formatOfValue)
		{
			// Only the converted base value is stored. The source format is not kept.
			ValueInBaseUnit = formatOfValue.ToBaseUnit(value);
		}

		public decimal ValueInBaseUnit { get; set; }

		public FormatedUnit ConvertToFormat()
		{
			// Returns millimetres unchanged.
			return new FormatedUnit(LengthUnits.BaseFormat, ValueInBaseUnit);
		}

		public FormatedUnit ConvertToFormat(UnitDescription targetFormat)
		{
			// The target format converts from millimetres. For inches, 25.4 × 0.03937007874015748
			// ≈ 1.
			return new FormatedUnit(targetFormat, this.ValueInBaseUnit);
		}

		public UnitDescription BaseFormat => LengthUnits.BaseFormat;

		public IUnit Clone()
		{
			// The identity base conversion gives a new instance with the same number.
			return new Length(this.ValueInBaseUnit, this.BaseFormat);
		}

		#region Operators
		/// <summary>Equals operator</summary>
		/// <param name="value1">first value</param>
		/// <param name="value2">second value</param>
		/// <returns>If left is equal right</returns>
		public static bool operator ==(Length value1, Length value2)
		{
			// If values is ref-same, return true
			if (ReferenceEquals(value1, value2))
				return true;

			// If either value is null, return false
			if (value1 is null)
				return false;
			// Both-null was handled by ReferenceEquals, so one null side means the values differ.
			if (value2 is null)
				return false;

			// Compares millimetre values only, so lengths built from inches or millimetres compare
			// by their converted amount.
			return value1.Equals(value2);
		}

		/// <summary>Not-Equals operator</summary>
		/// <param name="value1">first value</param>
		/// <param name="value2">second value</param>
		/// <returns>If left isn't equal right</returns>
		public static bool operator !=(Length value1, Length value2)
		{
			// Reuses == so null handling stays consistent.
			return !(value1 == value2);
		}

		/// <summary>Equals for double to length</summary>
		/// <param name="obj">Point to verify</param>
		/// <returns>Equal</returns>
		public override bool Equals(object? obj)
		{
			// Requires the exact runtime type, so subclasses never compare equal.
			if (obj is null || this.GetType() != obj.GetType())
				return false;

			var other = (Length)obj;

			// Exact decimal equality. A round trip through inches can leave tiny differences that
			// make values unequal.
			return this.ValueInBaseUnit == other.ValueInBaseUnit;
		}

		/// <summary>
		/// HasCode für point
		/// </summary>
		/// <returns>HasCode</returns>
		public override int GetHashCode()
		{
#pragma warning disable CA1307 // Specify StringComparison for clarity
			// Hashes the field Equals compares.
			return this.ValueInBaseUnit.GetHashCode();
#pragma warning restore CA1307 // Specify StringComparison for clarity
		}

		/// <summary>
		/// Minus operator to point
		/// </summary>
		/// <param name="value1">Left to add</param>
		/// <param name="value2">Right to add</param>
		/// <returns>Left minus right</returns>
		public static Length operator -(Length value1, Length value2)
		{
			// Works in millimetres. A null operand throws.
			return new Length(value1.ValueInBaseUnit - value2.ValueInBaseUnit);
		}

		/// <summary>
		/// Add operator to point
		/// </summary>
		/// <param name="value1">Left to add</param>
		/// <param name="value2">Right to add</param>
		/// <returns>Left plus right</returns>
		public static Length operator +(Length value1, Length value2)
		{
			// Decimal overflow throws OverflowException.
			return new Length(value1.ValueInBaseUnit + value2.ValueInBaseUnit);
		}

		/// <summary>
		/// Multiply operator to point
		/// </summary>
		/// <param name="value1">Left</param>
		/// <param name="value2">Right</param>
		/// <returns>Left multiplyed by right</returns>
		public static Length operator *(Length value1, Length value2)
		{
			return new Length(value1.ValueInBaseUnit * value2.ValueInBaseUnit);
		}

		/// <summary>
		/// Divide operator to point
		/// </summary>
		/// <param name="value1">Left</param>
		/// <param name="value2">Right</param>
		/// <returns>Left divides by right</returns>
		public static Length operator /(Length value1, Length value2)
		{
			// Dividing by a zero length throws DivideByZeroException.
			return new Length(value1.ValueInBaseUnit / value2.ValueInBaseUnit);
		}
		#endregion Operators

		/// <summary>
		/// ToString vom Wert
		/// </summary>
		/// <returns>Wert in String</returns>
		public override string? ToString()
		{
			// Prints millimetres without a unit symbol, using the current culture.
			return $"{ValueInBaseUnit}";
		}
	}
}
