using Norlerex.Core.Internationalisation.Units.Infrastructure;

namespace Norlerex.Core.Internationalisation.Units.Model
{
	/// <summary>
	/// Static class for includes all angle units with display format
	/// </summary>
	public static class AngleUnits
	{
		/// <summary>
		/// Available displayformats for angle
		/// </summary>
		public static List<UnitDescription> DisplayFormats
		{
			// Each read builds a new list, so callers can change the returned list without
			// affecting later reads.
			get
			{
				var formats = new List<UnitDescription>
				{
					new UnitDescription("angleGrad", "Text_Grad", 2,
						y => y,
						x => x,
						new List<UnitLocalization>
						{
							new UnitLocalization("°","en"),
						})
				};

				// Degrees is the only format and its conversion is the identity, so values pass
				// through unchanged.
				return formats;
			}
		}

		/// <summary>
		/// Degrees unit
		/// </summary>
		public static UnitDescription Degrees => new UnitDescription("angleGrad", "Text_Grad", 2,
			y => y,
			x => x,
			new List<UnitLocalization>
			{
				new UnitLocalization("°","en"),
			});

		/// <summary>
		/// Base unit degrees
		/// </summary>
		public static UnitDescription BaseFormat => Degrees;
	}
}
