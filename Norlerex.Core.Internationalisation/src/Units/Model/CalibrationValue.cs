using Norlerex.Core.Internationalisation.Units.Infrastructure;

namespace Norlerex.Core.Internationalisation.Units.Model
{
	/// <summary>
	/// Model for calibration value
	/// </summary>
	public class CalibrationValue : IUnit
	{
		/// <summary>
		/// Empty constructor
		/// </summary>
		public CalibrationValue()
		{
		}

		/// <summary>
		/// Constructor with default format
		/// </summary>
		/// <param name="value">Value in base format - no counversion will be done</param>
		public CalibrationValue(decimal value) : this(value, CalibrationValueUnits.BaseFormat)
		{
		}

		/// <summary>
		/// Constructor with specified displayformat
		/// </summary>
		/// <param name="value">Value in specified format, will be converted to base format</param>
		/// <param name="formatOfValue">Format of value</param>
		public CalibrationValue(decimal value, UnitDescription formatOfValue)
		{
			// The given value is converted once here and only the base value is stored. The
			// display format is not kept.
			ValueInBaseUnit = formatOfValue.ToBaseUnit(value);
		}

		/// <summary>
		/// Value for calibration value in base format
		/// </summary>
		public decimal ValueInBaseUnit { get; set; }

		/// <summary>
		/// Converts calibration value to base format
		/// </summary>
		/// <returns>Calibration value in base format</returns>
		public FormatedUnit ConvertToFormat()
		{
			// Returns the stored value in the base format. The identity conversion leaves it
			// unchanged.
			return new FormatedUnit(CalibrationValueUnits.BaseFormat, ValueInBaseUnit);
		}

		/// <summary>
		/// Converts calibration value to target format
		/// </summary>
		/// <param name="targetFormat">Format in which the value should be converted</param>
		/// <returns>Calibration value in target format</returns>
		public FormatedUnit ConvertToFormat(UnitDescription targetFormat)
		{
			// The target format receives the base value and does any conversion to its own unit.
			return new FormatedUnit(targetFormat, ValueInBaseUnit);
		}

		/// <summary>
		/// Base format of calibration value unit
		/// </summary>
		public UnitDescription BaseFormat => CalibrationValueUnits.BaseFormat;

		/// <summary>
		/// Deep copy of calibrationValue
		/// </summary>
		/// <returns></returns>
		public IUnit Clone()
		{
			// Passing the base format makes ToBaseUnit the identity, so the copy holds the same
			// number in a new instance.
			return new CalibrationValue(ValueInBaseUnit, BaseFormat);
		}

		#region Operators
		/// <summary>Equals operator</summary>
		/// <param name="value1">first value</param>
		/// <param name="value2">second value</param>
		/// <returns>If left is equal right</returns>
		public static bool operator ==(CalibrationValue value1, CalibrationValue value2)
		{
			// If values is ref-same, return true
			if (ReferenceEquals(value1, value2))
				return true;

			// If either value is null, return false
			if (value1 is null)
				return false;
			// The case where both values are null was already handled by ReferenceEquals above, so
			// one null side means the values differ.
			if (value2 is null)
				return false;

			// Equality compares only the base value, so values created in different formats are
			// equal once converted.
			return value1.Equals(value2);
		}

		/// <summary>Not-Equals operator</summary>
		/// <param name="value1">first value</param>
		/// <param name="value2">second value</param>
		/// <returns>If left isn't equal right</returns>
		public static bool operator !=(CalibrationValue value1, CalibrationValue value2)
		{
			// Defined through == so that null handling matches in both operators.
			return !(value1 == value2);
		}

		/// <summary>Equals for double to point</summary>
		/// <param name="obj">Point to verify</param>
		/// <returns>Equal</returns>
		public override bool Equals(object? obj)
		{
			// An exact type match is required, so a derived type never compares equal to this
			// class.
			if (obj is null || this.GetType() != obj.GetType())
				return false;

			var other = (CalibrationValue)obj;

			// This is exact decimal comparison with no tolerance. For example, 1.0 and 1.00
			// compare equal.
			return this.ValueInBaseUnit == other.ValueInBaseUnit;
		}

		/// <summary>
		/// HasCode für point
		/// </summary>
		/// <returns>HasCode</returns>
		public override int GetHashCode()
		{
#pragma warning disable CA1307 // Specify StringComparison for clarity
			// Hashes the same field that Equals compares, so values that are equal hash alike as
			// dictionary keys.
			return this.ValueInBaseUnit.GetHashCode();
#pragma warning restore CA1307 // Specify StringComparison for clarity
		}

		/// <summary>
		/// Minus operator to point
		/// </summary>
		/// <param name="value1">Left to add</param>
		/// <param name="value2">Right to add</param>
		/// <returns>Left minus right</returns>
		public static CalibrationValue operator -(CalibrationValue value1, CalibrationValue value2)
		{
			// The result is built in the base format, so no conversion happens. A null operand
			// throws NullReferenceException.
			return new CalibrationValue(value1.ValueInBaseUnit - value2.ValueInBaseUnit);
		}

		/// <summary>
		/// Add operator to point
		/// </summary>
		/// <param name="value1">Left to add</param>
		/// <param name="value2">Right to add</param>
		/// <returns>Left plus right</returns>
		public static CalibrationValue operator +(CalibrationValue value1, CalibrationValue value2)
		{
			// Decimal overflow throws OverflowException instead of wrapping.
			return new CalibrationValue(value1.ValueInBaseUnit + value2.ValueInBaseUnit);
		}

		/// <summary>
		/// Multiply operator to point
		/// </summary>
		/// <param name="value1">Left</param>
		/// <param name="value2">Right</param>
		/// <returns>Left multiplyed by right</returns>
		public static CalibrationValue operator *(CalibrationValue value1, CalibrationValue value2)
		{
			return new CalibrationValue(value1.ValueInBaseUnit * value2.ValueInBaseUnit);
		}

		/// <summary>
		/// Divide operator to point
		/// </summary>
		/// <param name="value1">Left</param>
		/// <param name="value2">Right</param>
		/// <returns>Left divides by right</returns>
		public static CalibrationValue operator /(CalibrationValue value1, CalibrationValue value2)
		{
			// A zero right operand throws DivideByZeroException.
			return new CalibrationValue(value1.ValueInBaseUnit / value2.ValueInBaseUnit);
		}
		#endregion Operators

		/// <summary>
		/// ToString of value
		/// </summary>
		/// <returns>Value in string</returns>
		public override string? ToString()
		{
			// The output is the raw base value without a unit symbol. It formats with the current
			// culture.
			return $"{this.ValueInBaseUnit}";
		}
	}
}
