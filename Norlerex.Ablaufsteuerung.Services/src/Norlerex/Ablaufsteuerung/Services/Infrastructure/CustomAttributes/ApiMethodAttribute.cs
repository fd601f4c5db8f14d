/*
 * Attribute that stores one ApiMethod value, read back through the Method property.
 */
using System;

namespace Norlerex.Ablaufsteuerung.Services.Infrastructure.CustomAttributes
{
	public class ApiMethodAttribute : Attribute
	{
		public ApiMethodAttribute(ApiMethod method)
		{
			this.Method = method;
		}

		public ApiMethod Method { get; }
	}
}
