/*
 * Attribute that stores one integer; the constructor's length argument is exposed as Dimension.
 */
using System;

namespace Norlerex.Ablaufsteuerung.Services.Infrastructure.CustomAttributes
{
	public class ArrayDimensionsAttribute : Attribute
	{
		public ArrayDimensionsAttribute(int length)
		{
			this.Dimension = length;
		}

		public int Dimension { get; }
	}
}
