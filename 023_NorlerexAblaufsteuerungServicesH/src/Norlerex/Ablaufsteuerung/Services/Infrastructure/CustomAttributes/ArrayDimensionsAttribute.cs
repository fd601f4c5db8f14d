using System;

namespace Norlerex.Ablaufsteuerung.Services.Infrastructure.CustomAttributes
{
	public class ArrayDimensionsAttribute : Attribute
	{
		/// <summary>
		/// Stores the declared array dimension count as given. Zero and negative values are
		/// accepted.
		/// </summary>
		public ArrayDimensionsAttribute(int dimension)
		{
			this.Dimension = dimension;
		}

		public int Dimension { get; }
	}
}
