/*
 * Attribute that holds one path string, set at construction and read through Path.
 */
using System;

namespace Norlerex.Ablaufsteuerung.Services.Infrastructure.CustomAttributes
{
	public class ApiPathAttribute : Attribute
	{
		public ApiPathAttribute(string path)
		{
			this.Path = path;
		}

		public string Path { get; }
	}
}
