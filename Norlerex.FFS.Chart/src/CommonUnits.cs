/*
 * Turns a unit symbol string into a unit object by searching the nNorlerexGrid.UnitCommon symbol
 * tables in a fixed order and wrapping the first matching key in its unit class, so a symbol found
 * in two tables resolves to the earlier kind. A second helper uses reflection to test whether a
 * type implements IUnit.
 */
using System;
using System.Linq;

namespace Norlerex.FFS.Chart
{
    public static class CommonUnits
    {
        /// <summary>
        /// Returns null for null or empty input and when none of the eleven tables matches, so
        /// callers must handle a null result.
        /// </summary>
        public static IUnit GetUnitFromSymbol(string symbol)
        {
            if (string.IsNullOrEmpty(symbol))
            {
                return null;
            }

            // The comparison is exact and case-sensitive. If several entries share the symbol,
            // First takes the earliest one in the table's enumeration order.
            var lengthSymbols = nNorlerexGrid.UnitCommon.LengthSymbols.Where(item => item.Value == symbol);
            if (lengthSymbols.Any())
            {
                return new LengthUnit(lengthSymbols.First().Key);
            }

#pragma warning disable CS0618 // Typ oder Element ist veraltet
            // Rewrites "grad" in any letter case, and "?", to "°". Every later table sees this
            // rewritten value, but the length lookup above used the input as given.
            if (symbol.ToLower() == "grad" || symbol == "?")
            {
                symbol = "°";
            }
#pragma warning restore CS0618 // Typ oder Element ist veraltet

            var angleSymbols = nNorlerexGrid.UnitCommon.AngleSymbols.Where(item => item.Value == symbol);
            if (angleSymbols.Any())
            {
                return new AngleUnit(angleSymbols.First().Key);
            }

            // Only letters and digits are compared, and the Unknown key is skipped. For example,
            // "kN m" matches a table value "kN·m" because both reduce to "kNm".
            var momentumSymbols = nNorlerexGrid.UnitCommon.MomentumSymbols.Where(item => item.Key != nNorlerexGrid.MomentumEnum.Unknown && new string(item.Value.Where(char.IsLetterOrDigit).ToArray()) == new string(symbol.Where(char.IsLetterOrDigit).ToArray()));
            if (momentumSymbols.Any())
            {
                return new MomentumUnit(momentumSymbols.First().Key);
            }

            // The remaining tables go back to exact string comparison, in the order force, time,
            // rotation, speed, linear acceleration, current, fraction and temperature.
            var forceSymbols = nNorlerexGrid.UnitCommon.ForceSymbols.Where(item => item.Value == symbol);
            if (forceSymbols.Any())
            {
                return new ForceUnit(forceSymbols.First().Key);
            }

            var timeSymbols = nNorlerexGrid.UnitCommon.TimeSymbols.Where(item => item.Value == symbol);
            if (timeSymbols.Any())
            {
                return new TimeUnit(timeSymbols.First().Key);
            }

            var rotationSymbols = nNorlerexGrid.UnitCommon.RotationSymbols.Where(item=> item.Value == symbol);
            if (rotationSymbols.Any())
            {
                return new RotationSpeedUnit(rotationSymbols.First().Key);
            }

            var speedSymbols = nNorlerexGrid.UnitCommon.SpeedSymbols.Where(item => item.Value == symbol);
            if (speedSymbols.Any())
            {
                return new SpeedUnit(speedSymbols.First().Key);
            }

            var accLinSymbols = nNorlerexGrid.UnitCommon.AccLinSymbols.Where(item => item.Value == symbol);
            if (accLinSymbols.Any())
            {
                return new AccelerationLinUnit(accLinSymbols.First().Key);
            }

            var currentSymbols = nNorlerexGrid.UnitCommon.CurrentSymbols.Where(item => item.Value == symbol);
            if (currentSymbols.Any())
            {
                return new CurrentUnit(currentSymbols.First().Key);
            }

            var fractionSymbols = nNorlerexGrid.UnitCommon.FractionSymbols.Where(item => item.Value == symbol);
            if (fractionSymbols.Any())
            {
                return new FractionUnit(fractionSymbols.First().Key);
            }

            var temperatureSymbols = nNorlerexGrid.UnitCommon.TemperatureSymbols.Where(item => item.Value == symbol);
            if (temperatureSymbols.Any())
            {
                return new TemperatureUnit(temperatureSymbols.First().Key);
            }
            return null;
        }

        /// <summary>
        /// Returns false for null. Otherwise it returns true only if IUnit is among the interfaces
        /// from GetInterfaces, which also lists interfaces inherited from base types.
        /// </summary>
        public static bool ImplementsIUnit(Type type)
        {
            if (type == null)
            {
                return false;
            }

            return type.GetInterfaces().Where(t => t == typeof(IUnit)).Any();
        }
    }
}
