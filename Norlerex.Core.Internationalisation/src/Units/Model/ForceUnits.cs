/*
 * Supplies the force units as unit descriptions: kilogram-force, newton and pound-force, with
 * newton as the base that Force uses. Each description pairs two conversion lambdas, one dividing
 * by a factor and one multiplying by it, so they undo each other. For example, 1 divided by
 * 0.101971621 gives about 9.80665, and multiplying that by the factor gives 1 again. Newton passes
 * values through unchanged.
 */
using Norlerex.Core.Internationalisation.Units.Infrastructure;

namespace Norlerex.Core.Internationalisation.Units.Model
{
	/// <summary>
	/// Static class for includes all force units with display format
	/// </summary>
	public static class ForceUnits
	{
		/// <summary>
		/// Available displayformats for force
		/// </summary>
		public static List<UnitDescription> DisplayFormats
		{
			// Each read builds a new list of new descriptions, so changing the returned list
			// affects no other caller.
			get
			{
				// These entries repeat the literals of the KilogrammForce, Newton and PoundForce
				// properties below, so any change to a factor or symbol must be made in both
				// places.
				var formats = new List<UnitDescription>
				{
					new UnitDescription("forceKilogrammForce", "Text_KilogrammForce",1,
						y => y / 0.101971621m,
						x => x * 0.101971621m,
						new List<UnitLocalization>
						{
							new UnitLocalization("kgf","en"),
						}),

					new UnitDescription("forceNewton", "Text_Newton",0,
						y => y,
						x => x,
						new List<UnitLocalization>
						{
							new UnitLocalization("N","en"),
						}),

					new UnitDescription("forcePoundForce", "Text_PoundForce",1,
						y => y / 0.224809m,
						x => x * 0.224809m,
						new List<UnitLocalization>
						{
							new UnitLocalization("lbf","en"),
						})
				};

				return formats;
			}
		}

		/// <summary>
		/// Kilogramforce unit
		/// </summary>
		public static UnitDescription KilogrammForce => new UnitDescription("forceKilogrammForce", "Text_KilogrammForce", 1,
					y => y / 0.101971621m,
					x => x * 0.101971621m, new List<UnitLocalization>
					{
						new UnitLocalization("kgf","en"),
					});

		/// <summary>
		/// Newton unit
		/// </summary>
		public static UnitDescription Newton => new UnitDescription("forceNewton", "Text_Newton", 0,
					y => y,
					x => x, new List<UnitLocalization>
					{
						new UnitLocalization("N","en"),
					});

		/// <summary>
		/// Poundforce unit
		/// </summary>
		public static UnitDescription PoundForce => new UnitDescription("forcePoundForce", "Text_PoundForce", 1,
					y => y / 0.224809m,
					x => x * 0.224809m, new List<UnitLocalization>
					{
						new UnitLocalization("lbf","en"),
					});

		/// <summary>
		/// Base unit Newton
		/// </summary>
		public static UnitDescription BaseFormat => Newton;
	}
}
