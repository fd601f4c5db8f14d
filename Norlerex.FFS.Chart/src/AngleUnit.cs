/*
 * Wraps an AngleUnitEx built from an AngleStuff and fixes Fraction at 1. Equality, ==, != and
 * hashing all depend solely on the base getUnit() value.
 */
using nNorlerexGrid;
using System;

namespace Norlerex.FFS.Chart
{
	[Serializable]
	public class AngleUnit : AngleUnitEx, IUnit, IEquatable<AngleUnit>
	{
		private readonly int fraction;

		public int Fraction
		{
			get
			{
				return fraction;
			}
		}

		public AngleUnit(AngleStuff angle)
			: base(angle)
		{
			fraction = 1;
		}

		/// <summary>
		/// Returns true for a non-AngleUnit right only when both sides are null.
		/// </summary>
		public static bool operator ==(AngleUnit left, object right)
		{
			if ((object)left == null)
			{
				return right == null;
			}
			if (right == null)
			{
				return false;
			}
			return left.Equals(right);
		}

		public static bool operator !=(AngleUnit left, object right)
		{
			return !(left == right);
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as AngleUnit);
		}

		public bool Equals(AngleUnit other)
		{
			if (other == null)
			{
				return false;
			}
			// Casting to object compares references instead of calling the overloaded operator.
			if ((object)this == (object)other)
			{
				return true;
			}
			return base.getUnit() == other.getUnit();
		}

		public override int GetHashCode()
		{
			return base.getUnit().GetHashCode();
		}
	}
}
