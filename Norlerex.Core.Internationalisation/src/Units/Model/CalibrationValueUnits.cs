using Norlerex.Core.Internationalisation.Units.Infrastructure;

namespace Norlerex.Core.Internationalisation.Units.Model
{
	/// <summary>
	/// Static class for includes all calibration value units with display format
	/// </summary>
	public static class CalibrationValueUnits
	{
		/// <summary>
		/// Available displayformats for calibration value
		/// </summary>
		public static List<UnitDescription> DisplayFormats
		{
			// A new list on every read protects the shared set from changes made by callers.
			get
			{
				var formats = new List<UnitDescription>
				{
					new UnitDescription("calibrationValue", "Text_CalibrationValue",3,
						y => y,
						x => x,
						new List<UnitLocalization>
						{
							new UnitLocalization("","en"),
						})
				};

				// There is one format with an empty symbol, so the value is shown as a bare
				// number.
				return formats;
			}
		}

		/// <summary>
		/// CalibrationValue unit
		/// </summary>
		public static UnitDescription CalibrationValue => new UnitDescription("calibrationValue", "Text_CalibrationValue", 3,
			y => y,
			x => x, new List<UnitLocalization>
			{
				new UnitLocalization("","en"),
			});

		/// <summary>
		/// Base unit CalibrationValue
		/// </summary>
		public static UnitDescription BaseFormat => CalibrationValue;
	}
}
