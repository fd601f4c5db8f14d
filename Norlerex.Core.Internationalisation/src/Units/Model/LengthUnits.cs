using Norlerex.Core.Internationalisation.Units.Infrastructure;

namespace Norlerex.Core.Internationalisation.Units.Model
{
	/// <summary>
	/// Static class for includes all length units with display format
	/// </summary>
	public static class LengthUnits
	{
		/// <summary>
		/// Available displayformats for length
		/// </summary>
		public static List<UnitDescription> DisplayFormats
		{
			// A new list on every read, so callers' changes stay local.
			get
			{
				var formats = new List<UnitDescription>
				{
					new UnitDescription("lengthInch", "Text_Inch",4,
						y => y / 0.03937007874015748m,
						x => x * 0.03937007874015748m,
						new List<UnitLocalization>
						{
							new UnitLocalization("in","en"),
						}),
					new UnitDescription("lengthMillimeter", "Text_Millimeter",3,
						y => y,
						x => x, new List<UnitLocalization>
						{
							new UnitLocalization("mm","en"),
						})
				};

				// The inch factor 0.03937007874015748 is 1/25.4. For example, 1 in /
				// 0.03937007874015748 = 25.4 mm, and 25.4 mm × 0.03937007874015748 ≈ 1 in. Inch
				// shows 4 decimals and millimetre shows 3.
				return formats;
			}
		}

		/// <summary>
		/// Inch unit
		/// </summary>
		public static UnitDescription Inch => new UnitDescription("lengthInch", "Text_Inch", 4,
					y => y / 0.03937007874015748m,
					x => x * 0.03937007874015748m, new List<UnitLocalization>
					{
						new UnitLocalization("in","en"),
					});
		/// <summary>
		/// Millimeter unit
		/// </summary>
		public static UnitDescription Millimeter => new UnitDescription("lengthMillimeter", "Text_Millimeter", 3,
					y => y,
					x => x, new List<UnitLocalization>
					{
						new UnitLocalization("mm","en"),
					});

		/// <summary>
		/// Base unit Millimeter
		/// </summary>
		public static UnitDescription BaseFormat => Millimeter;
	}
}
