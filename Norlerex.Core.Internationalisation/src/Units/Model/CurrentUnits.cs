using Norlerex.Core.Internationalisation.Units.Infrastructure;

namespace Norlerex.Core.Internationalisation.Units.Model
{
	/// <summary>
	/// Static class for includes all current units with display format
	/// </summary>
	public static class CurrentUnits
	{
		/// <summary>
		/// Available displayformats for current
		/// </summary>
		public static List<UnitDescription> DisplayFormats
		{
			// A fresh list on every read keeps callers' changes out of later reads.
			get
			{
				var formats = new List<UnitDescription>
				{
					new UnitDescription("Current", "Text_Ampere", 2,
						y => y,
						x => x,
						new List<UnitLocalization>
						{
							new UnitLocalization("A","en"),
						})
				};

				// Ampere is the only format and the base, with an identity conversion.
				return formats;
			}
		}

		/// <summary>
		/// Ampere unit
		/// </summary>
		public static UnitDescription Ampere => new UnitDescription("Current", "Text_Ampere", 2,
			y => y,
			x => x,
			new List<UnitLocalization>
			{
				new UnitLocalization("A","en"),
			});

		/// <summary>
		/// Base unit Ampere
		/// </summary>
		public static UnitDescription BaseFormat => Ampere;
	}
}
