/*
 * Maps measurement units to display symbols and back, and converts numeric values between units of
 * the same kind. A static constructor fills one symbol dictionary per unit enum and a shared
 * factor table keyed by (from, to) pairs before any member is used. GetUnitFromSymbol searches the
 * symbol dictionaries in a fixed order and wraps the first hit in a matching unit object, while
 * getDisplayUnit goes the other way, unwrapping a UnitEx to its enum and looking up its symbol.
 * Each Recalculate overload except the temperature one converts through a fixed pivot unit by
 * multiplying two factors from that table, and returns the value unchanged when either factor is
 * absent.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace nNorlerexGrid
{
    /// <summary>
    /// All state is held in public static dictionaries, so every caller shares one set of tables,
    /// and entries added at runtime are seen by every later lookup and conversion.
    /// </summary>
    public static class UnitCommon
    {
        ///<summary>Längeneinheiten und Ihre Symbole</summary>
        public static Dictionary<Lengthes, string> LengthSymbols = new Dictionary<Lengthes, string>();
        ///<summary>Winkeleinheiten und Ihre Symbole </summary>
        public static Dictionary<AngleStuff, string> AngleSymbols = new Dictionary<AngleStuff, string>();
        ///<summary>Drehmomenteinheiten und Ihre Symbole</summary>
        public static Dictionary<MomentumEnum, string> MomentumSymbols = new Dictionary<MomentumEnum, string>();
        ///<summary>Einheiten der Kraft und Ihre Symbole</summary>
        public static Dictionary<Forces, string> ForceSymbols = new Dictionary<Forces, string>();
        ///<summary>Einheiten der Zeit und Ihre Symbole</summary>
        public static Dictionary<Times, string> TimeSymbols = new Dictionary<Times, string>();
        ///<summary>Einheiten der Drehgeschwindigkeit und Ihre Symbole </summary>
        public static Dictionary<RotationSpeed, string> RotationSymbols = new Dictionary<RotationSpeed, string>();
        ///<summary>Einheiten der Geschwindigkeit und Ihre Symbole</summary>
        public static Dictionary<Speed, string> SpeedSymbols = new Dictionary<Speed, string>();
        ///<summary>Einheiten der linearen Beschleunigung und Ihre Symbole</summary>
        public static Dictionary<AccelerationLin, string> AccLinSymbols = new Dictionary<AccelerationLin, string>();
        ///<summary>Einheiten der rotatorischen Beschleunigung und Ihre Symbole</summary>
        public static Dictionary<AccelerationRot, string> AccRotSymbols = new Dictionary<AccelerationRot, string>();
        ///<summary>Elektrische Stromeinheiten mit Symbolen </summary>
        public static Dictionary<Current, string> CurrentSymbols = new Dictionary<Current, string>();
        ///<summary>Anteilseinheiten mit Symbolen (So kann der Anteil einmal in Bezugsgröße angeben werden und einmal in Prozent)</summary>
        public static Dictionary<Fraction, string> FractionSymbols = new Dictionary<Fraction, string>();
        ///<summary>Temperatureinheiten und ihre Symbole </summary>
        public static Dictionary<Temperature, string> TemperatureSymbols = new Dictionary<Temperature, string>();
        ///<summary>Sammelt Umrechnungsfaktoren von der Key.Item1-Einheit zur Key.Item2-Einheit. Geht weder immer (FractionEx benötigt Bezugsgröße, Temperatur hat 2 Faktoren)</summary>
        public static Dictionary<Tuple<object, object>, double> Faktoren = new Dictionary<Tuple<object, object>, double>();

        /// <summary>
        /// The runtime runs this once before the first access to any member, so all tables are
        /// filled before GetUnitFromSymbol, getDisplayUnit or Recalculate read them. Dictionary.Add
        /// throws on a duplicate key, so registering a symbol or a (from, to) pair twice would make
        /// type initialization fail and leave UnitCommon unusable.
        /// </summary>
        static UnitCommon()
        {
            // Each none entry maps to the empty string; GetUnitFromSymbol returns null for an
            // empty symbol before searching, so within this class these entries matter only to
            // getDisplayUnit.
            LengthSymbols.Add(Lengthes.none, "");
            LengthSymbols.Add(Lengthes.Inch, "in");
            LengthSymbols.Add(Lengthes.Millimeter, "mm");
            // Faktoren keys are compared by Tuple equality on boxed enum values, so a tuple built
            // later from the same two enum members finds this entry, while members of different
            // enum types never match even with equal numeric values. Recalculate for lengths
            // pivots on Millimeter, so each unit needs a to-millimeter and a from-millimeter entry
            // to convert both ways.
            Faktoren.Add(new Tuple<object, object>(Lengthes.Inch, Lengthes.Millimeter), 25.4);
            Faktoren.Add(new Tuple<object, object>(Lengthes.Millimeter, Lengthes.Inch), 0.03937007874015748);
            // The Millimeter identity entry lets Recalculate handle Millimeter as either the base
            // or the target, since both lookups then pass through the pivot and one of them
            // multiplies by 1.0.
            Faktoren.Add(new Tuple<object, object>(Lengthes.Millimeter, Lengthes.Millimeter), 1.0);
            Faktoren.Add(new Tuple<object, object>(Lengthes.Inch, Lengthes.Inch), 1.0);
            LengthSymbols.Add(Lengthes.micro_m, "µm");
            // With the pivot, Inch to micro_m multiplies the Inch-to-Millimeter and
            // Millimeter-to-micro_m factors: 2 in × 25.4 × 1000 gives 50800 µm.
            Faktoren.Add(new Tuple<object, object>(Lengthes.micro_m, Lengthes.Millimeter), 0.001);
            Faktoren.Add(new Tuple<object, object>(Lengthes.Millimeter, Lengthes.micro_m), 1000.0);

            AngleSymbols.Add(AngleStuff.none, "");
            AngleSymbols.Add(AngleStuff.grad, "°");
            AngleSymbols.Add(AngleStuff.rad, "rad");
            // The angle pivot is grad, and the grad identity entry lets grad be base or target. A
            // value in rad converted to rad goes through grad and back: 1 rad × 360/(2π) ×
            // (2π)/360 returns 1 up to floating-point rounding.
            Faktoren.Add(new Tuple<object, object>(AngleStuff.rad, AngleStuff.grad), 360 / (Math.PI * 2));
            Faktoren.Add(new Tuple<object, object>(AngleStuff.grad, AngleStuff.rad), (Math.PI * 2) / 360);
            Faktoren.Add(new Tuple<object, object>(AngleStuff.grad, AngleStuff.grad), 1.0);

            MomentumSymbols.Add(MomentumEnum.none, "");
            MomentumSymbols.Add(MomentumEnum.NewtonMeter, "N•m");
            MomentumSymbols.Add(MomentumEnum.NewtonCentimeter, "N•cm");
            MomentumSymbols.Add(MomentumEnum.FootPound, "ft-lb");
            MomentumSymbols.Add(MomentumEnum.InchPound, "in-lb");
            MomentumSymbols.Add(MomentumEnum.KilogrammMeter, "kg-m");
            MomentumSymbols.Add(MomentumEnum.KilogrammCentimeter, "kg-cm");
            MomentumSymbols.Add(MomentumEnum.CNm, "cN•m");
            MomentumSymbols.Add(MomentumEnum.mNm, "mN•m");
            MomentumSymbols.Add(MomentumEnum.mCNm, "mcN•m");
            // Torque pivots on NewtonMeter, so each unit has entries to and from it instead of
            // factors between every two units. For example 1 ft-lb to in-lb is 1 × 1.3557… × 8.85,
            // about 12.0; because the to and from factors are stored separately with their own
            // rounding, a round trip need not return the exact starting value.
            Faktoren.Add(new Tuple<object, object>(MomentumEnum.NewtonMeter, MomentumEnum.NewtonMeter), 1.0);
            Faktoren.Add(new Tuple<object, object>(MomentumEnum.NewtonMeter, MomentumEnum.NewtonCentimeter), 100.0);
            Faktoren.Add(new Tuple<object, object>(MomentumEnum.NewtonMeter, MomentumEnum.FootPound), 0.7376);
            Faktoren.Add(new Tuple<object, object>(MomentumEnum.NewtonMeter, MomentumEnum.InchPound), 8.85);
            Faktoren.Add(new Tuple<object, object>(MomentumEnum.NewtonMeter, MomentumEnum.KilogrammMeter), 0.10197);
            Faktoren.Add(new Tuple<object, object>(MomentumEnum.NewtonMeter, MomentumEnum.KilogrammCentimeter), 10.197);
            Faktoren.Add(new Tuple<object, object>(MomentumEnum.NewtonCentimeter, MomentumEnum.NewtonMeter), 0.01);
            Faktoren.Add(new Tuple<object, object>(MomentumEnum.FootPound, MomentumEnum.NewtonMeter), 1.3557483731019522);
            Faktoren.Add(new Tuple<object, object>(MomentumEnum.InchPound, MomentumEnum.NewtonMeter), 0.11299435028248588);
            Faktoren.Add(new Tuple<object, object>(MomentumEnum.KilogrammMeter, MomentumEnum.NewtonMeter), 9.806805923310778);
            Faktoren.Add(new Tuple<object, object>(MomentumEnum.KilogrammCentimeter, MomentumEnum.NewtonMeter), 0.09806805923310778);
            Faktoren.Add(new Tuple<object, object>(MomentumEnum.NewtonMeter, MomentumEnum.CNm), 100.0);
            Faktoren.Add(new Tuple<object, object>(MomentumEnum.CNm, MomentumEnum.NewtonMeter), 0.01);
            Faktoren.Add(new Tuple<object, object>(MomentumEnum.NewtonMeter, MomentumEnum.mNm), 1000.0);
            Faktoren.Add(new Tuple<object, object>(MomentumEnum.mNm, MomentumEnum.NewtonMeter), 0.001);
            Faktoren.Add(new Tuple<object, object>(MomentumEnum.NewtonMeter, MomentumEnum.mCNm), 100000.0);
            Faktoren.Add(new Tuple<object, object>(MomentumEnum.mCNm, MomentumEnum.NewtonMeter), 0.00001);

            // Force pivots on Newton; KilogrammForce to PoundForce, for example, is 1 kgf ×
            // 9.80665… × 0.224809, about 2.2046 lbf.
            ForceSymbols.Add(Forces.Newton, "N");
            ForceSymbols.Add(Forces.KilogrammForce, "kgf");
            ForceSymbols.Add(Forces.PoundForce, "lbf");
            Faktoren.Add(new Tuple<object, object>(Forces.Newton, Forces.Newton), 1.0);
            Faktoren.Add(new Tuple<object, object>(Forces.Newton, Forces.KilogrammForce), 0.10197162);
            Faktoren.Add(new Tuple<object, object>(Forces.Newton, Forces.PoundForce), 0.224809);
            Faktoren.Add(new Tuple<object, object>(Forces.KilogrammForce, Forces.Newton), 9.806650124809236);
            Faktoren.Add(new Tuple<object, object>(Forces.PoundForce, Forces.Newton), 4.4482204893932185);

            // Time pivots on millisecconds: 2.5 s becomes 2.5 × 1000 (seconds to millisecconds) ×
            // 1.0 (millisecconds identity) = 2500 ms.
            TimeSymbols.Add(Times.millisecconds, "ms");
            TimeSymbols.Add(Times.seconds, "s");
            Faktoren.Add(new Tuple<object, object>(Times.millisecconds, Times.millisecconds), 1.0);
            Faktoren.Add(new Tuple<object, object>(Times.millisecconds, Times.seconds), .001);
            Faktoren.Add(new Tuple<object, object>(Times.seconds, Times.millisecconds), 1000.0);

            // Only symbols are registered for rotation speed; with no RotationSpeed entries added
            // to Faktoren by this constructor, the RotationSpeed overload of Recalculate returns
            // its value unchanged unless such entries are added to the public table.
            RotationSymbols.Add(RotationSpeed.none, "");
            RotationSymbols.Add(RotationSpeed.RoundsPerMinute, "rpm");
            RotationSymbols.Add(RotationSpeed.UmdrehugenProMinute, "1/min");

            // Symbols are case-sensitive in GetUnitFromSymbol, so "In/s" matches
            // Speed.InchPerSeccond while "in/s" matches nothing. Speed pivots on
            // MillimeterPerSeccond: 2 m/s becomes 2 × 1000 × 1.0 = 2000 mm/s.
            SpeedSymbols.Add(Speed.InchPerSeccond, "In/s");
            SpeedSymbols.Add(Speed.MillimeterPerSeccond, "mm/s");
            SpeedSymbols.Add(Speed.none, "");
            Faktoren.Add(new Tuple<object, object>(Speed.MillimeterPerSeccond, Speed.MillimeterPerSeccond), 1.0);
            Faktoren.Add(new Tuple<object, object>(Speed.MillimeterPerSeccond, Speed.InchPerSeccond), 0.03937);
            Faktoren.Add(new Tuple<object, object>(Speed.InchPerSeccond, Speed.MillimeterPerSeccond), 25.40005080010160);
            SpeedSymbols.Add(Speed.mps, "m/s");
            Faktoren.Add(new Tuple<object, object>(Speed.MillimeterPerSeccond, Speed.mps), 0.001);
            Faktoren.Add(new Tuple<object, object>(Speed.mps, Speed.MillimeterPerSeccond), 1000.0);

            // Linear acceleration uses the same numeric factors as speed, pivoting on
            // MillimeterPerSquareSeccond, since only the length part of the unit differs.
            AccLinSymbols.Add(AccelerationLin.none, "");
            AccLinSymbols.Add(AccelerationLin.MillimeterPerSquareSeccond, "mm/s²");
            AccLinSymbols.Add(AccelerationLin.InchPerSquareSeccond, "In/s²");
            Faktoren.Add(new Tuple<object, object>(AccelerationLin.MillimeterPerSquareSeccond, AccelerationLin.MillimeterPerSquareSeccond), 1.0);
            Faktoren.Add(new Tuple<object, object>(AccelerationLin.MillimeterPerSquareSeccond, AccelerationLin.InchPerSquareSeccond), 0.03937);
            Faktoren.Add(new Tuple<object, object>(AccelerationLin.InchPerSquareSeccond, AccelerationLin.MillimeterPerSquareSeccond), 25.40005080010160);

            // AccelerationRot has symbols for lookup and display but no Recalculate overload of
            // its own.
            AccRotSymbols.Add(AccelerationRot.none, "");
            AccRotSymbols.Add(AccelerationRot.RadPerSquareSeccond, "rad/s²");
            Faktoren.Add(new Tuple<object, object>(AccelerationRot.RadPerSquareSeccond, AccelerationLin.MillimeterPerSquareSeccond), 1.0);

            // Current pivots on Ampere: 250 mA × 0.001 × 1.0 = 0.25 A.
            CurrentSymbols.Add(Current.none, "");
            CurrentSymbols.Add(Current.Ampere, "A");
            CurrentSymbols.Add(Current.Milliamper, "mA");
            Faktoren.Add(new Tuple<object, object>(Current.Ampere, Current.Ampere), 1.0);
            // The int literal 1000 is converted to double by the dictionary's value type.
            Faktoren.Add(new Tuple<object, object>(Current.Ampere, Current.Milliamper), 1000);
            Faktoren.Add(new Tuple<object, object>(Current.Milliamper, Current.Ampere), 0.001);

            // Fraction gets only symbols here and no pair in Faktoren, so Recalculate on Fraction
            // returns its value unchanged.
            FractionSymbols.Add(Fraction.none, "");
            FractionSymbols.Add(Fraction.Percent, "%");

            TemperatureSymbols.Add(Temperature.none, "");
            TemperatureSymbols.Add(Temperature.GradCelsius, "°C");
            TemperatureSymbols.Add(Temperature.GradFahrenheit, "°F");
            // The Temperature overload of Recalculate does not read Faktoren, so conversions
            // between °C and °F rely on its formula, not on this table.
            Faktoren.Add(new Tuple<object, object>(Temperature.GradCelsius, Temperature.GradCelsius), 1.0);

        }

        /// <summary>
        /// Returns null for a null or empty symbol and for a symbol found in no dictionary.
        /// Matching is by exact, case-sensitive string equality on the symbol value. The
        /// dictionaries are searched in a fixed order, lengths first and rotational acceleration
        /// last, and the first match wins, so a symbol registered in two dictionaries would resolve
        /// to the earlier one. For example "mm/s" misses lengths, angles, torque, force, time and
        /// rotation speed, then matches Speed.MillimeterPerSeccond and returns a SpeedEx.
        /// </summary>
        public static UnitEx GetUnitFromSymbol(string symbol)
        {
            // This early return keeps the empty none symbols from matching: without it, an empty
            // string would return a LengthUnitEx for Lengthes.none.
            if (string.IsNullOrEmpty(symbol))
                return null;

            var lengthMatches = from item in LengthSymbols where item.Value == symbol select item;
            // Count() scans the query and First() enumerates it again; only the key of the first
            // matching entry is used to build the unit object.
            if (lengthMatches.Count() > 0)
                return new LengthUnitEx(lengthMatches.First().Key);
            var angleMatches = from item in AngleSymbols where item.Value == symbol select item;
            if (angleMatches.Count() > 0)
                return new AngleUnitEx(angleMatches.First().Key);
            var momentumMatches = from item in MomentumSymbols where item.Value == symbol select item;
            if (momentumMatches.Count() > 0)
                return new MomentumEx(momentumMatches.First().Key);
            var forceMatches = from item in ForceSymbols where item.Value == symbol select item;
            if (forceMatches.Count() > 0)
                return new ForceEx(forceMatches.First().Key);
            var timeMatches = from item in TimeSymbols where item.Value == symbol select item;
            if (timeMatches.Count() > 0)
                return new TimeEx(timeMatches.First().Key);
            var rotationSpeedMatches = from item in RotationSymbols where item.Value == symbol select item;
            if (rotationSpeedMatches.Count() > 0)
                return new RotationSpeedEx(rotationSpeedMatches.First().Key);
            var speedMatches = from item in SpeedSymbols where item.Value == symbol select item;
            if (speedMatches.Count() > 0)
                return new SpeedEx(speedMatches.First().Key);
            var accelerationLinMatches = from item in AccLinSymbols where item.Value == symbol select item;
            if (accelerationLinMatches.Count() > 0)
                return new AccelerationLinEx(accelerationLinMatches.First().Key);
            var currentMatches = from item in CurrentSymbols where item.Value == symbol select item;
            if (currentMatches.Count() > 0)
                return new CurrentEx(currentMatches.First().Key);
            var fractionMatches = from item in FractionSymbols where item.Value == symbol select item;
            if (fractionMatches.Count() > 0)
                return new FractionEx(fractionMatches.First().Key);
            var temperatureMatches = from item in TemperatureSymbols where item.Value == symbol select item;
            if (temperatureMatches.Count() > 0)
                return new TemperatureEx(temperatureMatches.First().Key);
            var accelerationRotMatches = from item in AccRotSymbols where item.Value == symbol select item;
            if (accelerationRotMatches.Count() > 0)
                return new AccelerationRotEx(accelerationRotMatches.First().Key);

            return null;
        }
        /// <summary>
        /// Returns true only when UnitEx is among the interfaces reported by GetInterfaces for the
        /// type, which includes interfaces inherited from base types; a null type returns false.
        /// </summary>
        public static bool ImplementsUnitEx(Type baseType)
        {
            if (baseType != null)
            {
                var intf = baseType?.GetInterfaces().Where(t => t.Equals(typeof(UnitEx)));
                if ((intf != null) && intf.Count() > 0)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Accepts a string, a UnitEx object or a bare unit enum, resolved at runtime through
        /// dynamic. A string is returned as-is, treated as an already formatted symbol. A UnitEx is
        /// first replaced by the value of its getUnit(), and that value's exact runtime type then
        /// selects the symbol dictionary to search. Null, an unregistered enum member, or any other
        /// type yields the empty string, so callers never get null.
        /// </summary>
        public static string getDisplayUnit(dynamic unit)
        {
            if (unit == null) return string.Empty;
            if (unit.GetType() == typeof(string))
                return (string)unit;
            // After this step unit holds whatever getUnit returns; if that is not one of the
            // twelve enum types checked below, the method falls through to the empty string.
            if (UnitCommon.ImplementsUnitEx(unit.GetType()))
                unit = ((UnitEx)unit).getUnit();
            // Types are compared exactly, so the enum type must match the dictionary's key type;
            // TryGetValue is bound at runtime against the boxed enum in unit. Example:
            // Lengthes.Millimeter returns "mm", Lengthes.none returns the empty string registered
            // for it.
            if (unit.GetType() == typeof(Lengthes))
            {
                string Result;
                if (UnitCommon.LengthSymbols.TryGetValue(unit, out Result))
                    return Result;
                return string.Empty;
            }
            if (unit.GetType() == typeof(AngleStuff))
            {
                string Result;
                if (UnitCommon.AngleSymbols.TryGetValue(unit, out Result))
                    return Result;
                return string.Empty;
            }
            if (unit.GetType() == typeof(MomentumEnum))
            {
                string Result;
                if (UnitCommon.MomentumSymbols.TryGetValue(unit, out Result))
                    return Result;
                return string.Empty;
            }
            if (unit.GetType() == typeof(Forces))
            {
                string Result;
                if (UnitCommon.ForceSymbols.TryGetValue(unit, out Result))
                    return Result;
                return string.Empty;
            }
            if (unit.GetType() == typeof(Times))
            {
                string Result;
                if (UnitCommon.TimeSymbols.TryGetValue(unit, out Result))
                    return Result;
                return string.Empty;
            }
            if (unit.GetType() == typeof(RotationSpeed))
            {
                string Result;
                if (UnitCommon.RotationSymbols.TryGetValue(unit, out Result))
                    return Result;
                return string.Empty;
            }
            if (unit.GetType() == typeof(Speed))
            {
                string Result;
                if (UnitCommon.SpeedSymbols.TryGetValue(unit, out Result))
                    return Result;
                return string.Empty;
            }
            if (unit.GetType() == typeof(AccelerationLin))
            {
                string Result;
                if (UnitCommon.AccLinSymbols.TryGetValue(unit, out Result))
                    return Result;
                return string.Empty;
            }
            if (unit.GetType() == typeof(AccelerationRot))
            {
                string Result;
                if (UnitCommon.AccRotSymbols.TryGetValue(unit, out Result))
                    return Result;
                return string.Empty;
            }
            if (unit.GetType() == typeof(Current))
            {
                string Result;
                if (UnitCommon.CurrentSymbols.TryGetValue(unit, out Result))
                    return Result;
                return string.Empty;
            }
            if (unit.GetType() == typeof(Fraction))
            {
                string Result;
                if (UnitCommon.FractionSymbols.TryGetValue(unit, out Result))
                    return Result;
                return string.Empty;
            }
            if (unit.GetType() == typeof(Temperature))
            {
                string Result;
                if (UnitCommon.TemperatureSymbols.TryGetValue(unit, out Result))
                    return Result;
                return string.Empty;
            }
            return string.Empty;
        }

        /// <summary>
        /// Converts value by multiplying it with the base-to-NewtonMeter factor and the
        /// NewtonMeter-to-target factor from Faktoren. If either factor is missing, value comes
        /// back unchanged, so a caller cannot tell an unconvertible pair from a conversion with
        /// factor 1. Since value is dynamic, the multiplication is bound at runtime; an int or
        /// double input yields a double. Example: 3 kg-m to N•cm is 3 × 100.0 × 9.8068… ≈ 2942.0.
        /// </summary>
        public static dynamic Recalculate(MomentumEnum BaseUnit, MomentumEnum TargeUnit, dynamic value)
        {
            double Result;
            dynamic Factor = null;
            // Tuple<dynamic, dynamic> is Tuple<object, object> at runtime, so this key equals the
            // stored key when both enum members match.
            if (UnitCommon.Faktoren.TryGetValue(new Tuple<dynamic, dynamic>(BaseUnit, MomentumEnum.NewtonMeter), out Result))
            {
                Factor = Result;
            }
            else return value;
            if (UnitCommon.Faktoren.TryGetValue(new Tuple<dynamic, dynamic>(MomentumEnum.NewtonMeter, TargeUnit), out Result))
            {
                // The factors are applied as value × (pivot to target) × (base to pivot); the
                // order of multiplication changes the result only by rounding.
                return (value) * Result * Factor;
            }
            return value;
        }
        /// <summary>
        /// Same two-step scheme with grad as pivot; AngleStuff.none has no factor, so any
        /// conversion from or to none returns value unchanged. Example: 90 ° to rad is 90 ×
        /// (2π/360) × 1.0 ≈ 1.5708.
        /// </summary>
        public static dynamic Recalculate(AngleStuff BaseUnit, AngleStuff TargeUnit, dynamic value)
        {
            double Result;
            dynamic Factor = null;
            if (UnitCommon.Faktoren.TryGetValue(new Tuple<dynamic, dynamic>(BaseUnit, AngleStuff.grad), out Result))
            {
                Factor = Result;
            }
            else return value;
            if (UnitCommon.Faktoren.TryGetValue(new Tuple<dynamic, dynamic>(AngleStuff.grad, TargeUnit), out Result))
            {
                return (value) * Result * Factor;
            }
            return value;
        }
        /// <summary>
        /// Pivot is Millimeter. Converting micro_m to Inch: 500 µm × 0.0393700787 × 0.001 ≈
        /// 0.019685 in. A target without a Millimeter-to-target entry, such as Lengthes.none,
        /// returns value unchanged.
        /// </summary>
        public static dynamic Recalculate(Lengthes BaseUnit, Lengthes TargeUnit, dynamic value)
        {
            double Result;
            dynamic Factor = null;
            if (UnitCommon.Faktoren.TryGetValue(new Tuple<dynamic, dynamic>(BaseUnit, Lengthes.Millimeter), out Result))
            {
                Factor = Result;
            }
            else return value;
            if (UnitCommon.Faktoren.TryGetValue(new Tuple<dynamic, dynamic>(Lengthes.Millimeter, TargeUnit), out Result))
            {
                return (value) * Result * Factor;
            }
            return value;
        }
        /// <summary>
        /// Pivot is Newton; 10 N to kgf is 10 × 0.10197162 × 1.0 ≈ 1.0197 kgf.
        /// </summary>
        public static dynamic Recalculate(Forces BaseUnit, Forces TargeUnit, dynamic value)
        {
            double Result;
            dynamic Factor = null;
            if (UnitCommon.Faktoren.TryGetValue(new Tuple<dynamic, dynamic>(BaseUnit, Forces.Newton), out Result))
            {
                Factor = Result;
            }
            else return value;
            if (UnitCommon.Faktoren.TryGetValue(new Tuple<dynamic, dynamic>(Forces.Newton, TargeUnit), out Result))
            {
                return (value) * Result * Factor;
            }
            return value;
        }
        /// <summary>
        /// Pivot is millisecconds; 1500 ms to s gives 1500 × 0.001 × 1.0 = 1.5.
        /// </summary>
        public static dynamic Recalculate(Times BaseUnit, Times TargeUnit, dynamic value)
        {
            double Result;
            dynamic Factor = null;
            if (UnitCommon.Faktoren.TryGetValue(new Tuple<dynamic, dynamic>(BaseUnit, Times.millisecconds), out Result))
            {
                Factor = Result;
            }
            else return value;
            if (UnitCommon.Faktoren.TryGetValue(new Tuple<dynamic, dynamic>(Times.millisecconds, TargeUnit), out Result))
            {
                return (value) * Result * Factor;
            }
            return value;
        }
        /// <summary>
        /// Pivot is UmdrehugenProMinute; with the table as filled by the constructor, every call,
        /// even rpm to 1/min, finds no factor and returns value unchanged.
        /// </summary>
        public static dynamic Recalculate(RotationSpeed BaseUnit, RotationSpeed TargeUnit, dynamic value)
        {
            double Result;
            dynamic Factor = null;
            if (UnitCommon.Faktoren.TryGetValue(new Tuple<dynamic, dynamic>(BaseUnit, RotationSpeed.UmdrehugenProMinute), out Result))
            {
                Factor = Result;
            }
            else return value;
            if (UnitCommon.Faktoren.TryGetValue(new Tuple<dynamic, dynamic>(RotationSpeed.UmdrehugenProMinute, TargeUnit), out Result))
            {
                return (value) * Result * Factor;
            }
            return value;
        }
        /// <summary>
        /// Pivot is MillimeterPerSeccond; 4 In/s to m/s is 4 × 0.001 × 25.4000508 ≈ 0.1016.
        /// </summary>
        public static dynamic Recalculate(Speed BaseUnit, Speed TargeUnit, dynamic value)
        {
            double Result;
            dynamic Factor = null;
            if (UnitCommon.Faktoren.TryGetValue(new Tuple<dynamic, dynamic>(BaseUnit, Speed.MillimeterPerSeccond), out Result))
            {
                Factor = Result;
            }
            else return value;
            if (UnitCommon.Faktoren.TryGetValue(new Tuple<dynamic, dynamic>(Speed.MillimeterPerSeccond, TargeUnit), out Result))
            {
                return (value) * Result * Factor;
            }
            return value;
        }
        /// <summary>
        /// Pivot is MillimeterPerSquareSeccond; 100 mm/s² to In/s² is 100 × 0.03937 × 1.0 = 3.937.
        /// </summary>
        public static dynamic Recalculate(AccelerationLin BaseUnit, AccelerationLin TargeUnit, dynamic value)
        {
            double Result;
            dynamic Factor = null;
            if (UnitCommon.Faktoren.TryGetValue(new Tuple<dynamic, dynamic>(BaseUnit, AccelerationLin.MillimeterPerSquareSeccond), out Result))
            {
                Factor = Result;
            }
            else return value;
            if (UnitCommon.Faktoren.TryGetValue(new Tuple<dynamic, dynamic>(AccelerationLin.MillimeterPerSquareSeccond, TargeUnit), out Result))
            {
                return (value) * Result * Factor;
            }
            return value;
        }
        /// <summary>
        /// Pivot is Ampere; 2 A to mA is 2 × 1000 × 1.0 = 2000.
        /// </summary>
        public static dynamic Recalculate(Current BaseUnit, Current TargeUnit, dynamic value)
        {
            double Result;
            dynamic Factor = null;
            if (UnitCommon.Faktoren.TryGetValue(new Tuple<dynamic, dynamic>(BaseUnit, Current.Ampere), out Result))
            {
                Factor = Result;
            }
            else return value;
            if (UnitCommon.Faktoren.TryGetValue(new Tuple<dynamic, dynamic>(Current.Ampere, TargeUnit), out Result))
            {
                return (value) * Result * Factor;
            }
            return value;
        }
        /// <summary>
        /// Pivot is Percent; with no Fraction pairs registered by the constructor, this returns
        /// value unchanged for any pair of Fraction units.
        /// </summary>
        public static dynamic Recalculate(Fraction BaseUnit, Fraction TargeUnit, dynamic value)
        {
            double Result;
            dynamic Factor = null;
            if (UnitCommon.Faktoren.TryGetValue(new Tuple<dynamic, dynamic>(BaseUnit, Fraction.Percent), out Result))
            {
                Factor = Result;
            }
            else return value;
            if (UnitCommon.Faktoren.TryGetValue(new Tuple<dynamic, dynamic>(Fraction.Percent, TargeUnit), out Result))
            {
                return (value) * Result * Factor;
            }
            return value;
        }
        /// <summary>
        /// Temperature uses an offset, so it cannot go through Faktoren. The result depends on
        /// the base unit and the target unit.
        /// </summary>
        public static dynamic Recalculate(Temperature BaseUnit, Temperature TargeUnit, dynamic value)
        {
            // Equal units return the value as-is, including none to none.
            if (BaseUnit == TargeUnit) return value;
            // Into Celsius, only a Fahrenheit base is converted: 212 °F gives (212 − 32) / 1.8 =
            // 100; a none base returns value unchanged.
            if (TargeUnit == Temperature.GradCelsius) return BaseUnit == Temperature.GradFahrenheit ? (value - 32) / 1.8 : value;
            // Into Fahrenheit the formula applies to any base other than GradFahrenheit, none
            // included: 100 becomes 100 × 1.8 + 32 = 212.
            if (TargeUnit == Temperature.GradFahrenheit)
            {
                return value * 1.8 + 32;
            }
            // Any other target, such as none, leaves value unchanged.
            return value;
        }

    }
}
