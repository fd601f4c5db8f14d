/*
 * Holds the set of units (angle, force, momentum, length, speed) used for display, with a
 * read-only default set and a process-wide user set that starts as a deep copy of the defaults.
 * Replacing the user set raises a static event so listeners can react. Static helpers map a unit
 * object, by its runtime type, to the unit of the same kind in the user set, the default set or a
 * given set, and build display strings through UnitCommon. In those type lookups speed is not read
 * from a stored speed unit but derived from the set's length unit.
 */
using Norlerex.DataSavingTools;
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using nNorlerexGrid;

namespace Norlerex.FFS.Chart
{
  /// <summary>
  /// Needed because DeepClone round-trips instances through BinaryFormatter; every unit type held
  /// in the properties must be serializable as well, or serialization throws.
  /// </summary>
  [Serializable]
  [DebuggerDisplay("UnitSet: {Debuggerdisplay, nq}")]
  public class UnitSet
  {
    private bool isReadOnly;

    public delegate void UnitsChangedHandler(UnitSet units);
    /// <summary>
    /// Static event raised only from the UserUnits setter; subscribers stay referenced until they
    /// unsubscribe.
    /// </summary>
    public static event UnitsChangedHandler UnitsChanged;

    /// <summary>
    /// Current user units
    /// </summary>
    public static UnitSet UserUnits
    {
      get
      {
        return _userUnits;
      }
      set
      {
        _userUnits = value;
        // Raised after the field is stored, so handlers reading UserUnits see the new set; it
        // fires even when the same instance or null is assigned.
        UnitsChanged?.Invoke(value);
      }
    }
    /// <summary>
    /// Used only for the rotation-speed label; when left null, GetUserUnitString returns null for
    /// that case.
    /// </summary>
    public static Func<string, string> TranslateFunction { get; set; }
    public static readonly UnitSet DefaultUnits = new UnitSet(true)
                                                    {
                                                      AngleUnit = new AngleUnit(AngleStuff.degree),
                                                      ForceUnit = new ForceUnit(Forces.N),
                                                      MomentumUnit = new MomentumUnit(MomentumEnum.Nm),
                                                      LengthUnit = new LengthUnit(Lengthes.mm),
                                                      SpeedUnit = new SpeedUnit(Speed.mmps)
                                                    };
    /// <summary>
    /// Static initializers run in text order, so DefaultUnits already exists here; copying it keeps
    /// later edits to the user set from reaching the defaults.
    /// </summary>
    private static UnitSet _userUnits = DeepClone(DefaultUnits);
    public AngleUnit AngleUnit { get; set; }
    public ForceUnit ForceUnit { get; set; }
    public MomentumUnit MomentumUnit { get; set; }
    public LengthUnit LengthUnit { get; set; }
    public SpeedUnit SpeedUnit { get; set; }
    
    public UnitSet(bool readOnly = false)
    {
      isReadOnly = readOnly;
    }
    /// <summary>
    /// Backs the DebuggerDisplay attribute, whose nq specifier drops the surrounding quotes.
    /// </summary>
    private string Debuggerdisplay
    {
      get
      {

        return
          $"AngleUnit = {AngleUnit.getUnit()},\n "+
          $"ForceUnit = {ForceUnit.getUnit()},\n "+
          $"MomentumUnit = {MomentumUnit.getUnit()},\n "+
          $"LengthUnit = {LengthUnit.getUnit()},\n "+
          $"SpeedUnit = {SpeedUnit.getUnit()}";
      }
    }

    /// <summary>
    /// The dynamic argument makes the overload below bind at run time, with the current user set as
    /// the base.
    /// </summary>
    public static string GetUserUnitString(dynamic unit)
    {
      return GetUserUnitString(unit, UserUnits);
    }
    public static string GetUserUnitString(dynamic unit, UnitSet baseUnits)
    {
      // A copy of the defaults serves as the base only when baseUnits is null.
      UnitSet defaultUnits = DeepClone(DefaultUnits);
      if (baseUnits != null)
      {
        defaultUnits = baseUnits;
      }

      if (unit == null)
        return string.Empty;

      var unitType = unit.GetType();
      if (unitType == typeof(string))
        return (string) unit;
      // For momentum, length, angle and force, when the user set's unit and the base set's unit
      // differ under !=, the input is swapped for a new instance built from the user unit's value,
      // so the label follows the user's choice; otherwise the input itself is labelled. Example: a
      // LengthUnit input with a differing user length becomes new
      // LengthUnit(UserUnits.LengthUnit.getUnit()).
      if (unitType == typeof(MomentumUnit))
      {
        if (UserUnits.MomentumUnit != defaultUnits.MomentumUnit)
        {
          unit = new MomentumUnit(UserUnits.MomentumUnit.getUnit());
        }
      }
      else if (unitType == typeof(LengthUnit))
      {
        if (UserUnits.LengthUnit != defaultUnits.LengthUnit)
        {
          unit = new LengthUnit(UserUnits.LengthUnit.getUnit());
        }
      }
      else if (unitType == typeof(AngleUnit))
      {
        if (UserUnits.AngleUnit != defaultUnits.AngleUnit)
        {
          unit = new AngleUnit(UserUnits.AngleUnit.getUnit());
        }
      }
      else if (unitType == typeof(ForceUnit)) {
        if (UserUnits.ForceUnit != defaultUnits.ForceUnit)
        {
          unit = new ForceUnit(UserUnits.ForceUnit.getUnit());
        }
      } else if (unitType == typeof(RotationSpeedUnit))
      {
        // Rotation speed bypasses UnitCommon and returns the translated text for that key.
        return TranslateFunction?.Invoke("@TEXT_RPM");
      }
      // SpeedUnit and any type not listed above reach here unchanged.
      return (string) UnitCommon.getDisplayUnit(unit);
    }
    
    /// <summary>
    /// Each kind matches its plain unit class, its Ex class or any subclass of that Ex class; null,
    /// strings and other types give null.
    /// </summary>
    public static IUnit GetUserUnit(UnitSet units, IUnit unit)
    {
      if (unit == null || unit.GetType() == typeof (string))
        return null;

      Type unitType = unit.GetType();
      if (unitType == typeof (MomentumUnit) || unitType == typeof (MomentumEx) || unitType.IsSubclassOf(typeof (MomentumEx)))
      {
        return units.MomentumUnit;
      }
      if(unitType == typeof(LengthUnit) || unitType == typeof(LengthUnitEx) || unitType.IsSubclassOf(typeof(LengthUnitEx)))
      {
        return units.LengthUnit;
      }
      if (unitType == typeof(AngleUnit) || unitType == typeof(AngleUnitEx) || unitType.IsSubclassOf(typeof(AngleUnitEx)))
      {
        return units.AngleUnit;
      }
      if (unitType == typeof(ForceUnit) || unitType == typeof(ForceEx) || unitType.IsSubclassOf(typeof(ForceEx)))
      {
        return units.ForceUnit;
      }
      if (unitType == typeof(SpeedUnit) || unitType == typeof(SpeedEx) || unitType.IsSubclassOf(typeof(SpeedEx)))
      {
        // Speed follows the set's length: mm gives mmps, any other length gives mps. A new
        // instance is returned on each call, while the other kinds return the stored object.
        return new SpeedUnit(units.LengthUnit.getUnit() == Lengthes.mm ? Speed.mmps : Speed.mps);
      }
      return null;
    }

    /// <summary>
    /// Same type mapping as GetUserUnit, resolved against DefaultUnits.
    /// </summary>
    public static IUnit GetDefaultUnit(dynamic unit)
    {
      if (unit == null || unit.GetType() == typeof(string))
        return null;
      Type unitType = unit.GetType();
      if (unitType == typeof(MomentumUnit) || unitType == typeof(MomentumEx) || unitType.IsSubclassOf(typeof(MomentumEx)))
      {
        return DefaultUnits.MomentumUnit;
      }
      if(unitType == typeof(LengthUnit) || unitType == typeof(LengthUnitEx) || unitType.IsSubclassOf(typeof(LengthUnitEx)))
      {
        return DefaultUnits.LengthUnit;
      }
      if (unitType == typeof(AngleUnit) || unitType == typeof(AngleUnitEx) || unitType.IsSubclassOf(typeof(AngleUnitEx)))
      {
        return DefaultUnits.AngleUnit;
      }
      if (unitType == typeof(ForceUnit) || unitType == typeof(ForceEx) || unitType.IsSubclassOf(typeof(ForceEx)))
      {
        return DefaultUnits.ForceUnit;
      }
      if (unitType == typeof(SpeedUnit) || unitType == typeof(SpeedEx) || unitType.IsSubclassOf(typeof(SpeedEx)))
      {
        return new SpeedUnit(DefaultUnits.LengthUnit.getUnit() == Lengthes.mm ? Speed.mmps : Speed.mps);
      }
      return null;
    }

    /// <summary>
    /// Same type mapping, resolved against UserUnits as it stands at call time.
    /// </summary>
    public static IUnit GetUserUnit(dynamic unit)
    {
      if (unit == null || unit.GetType() == typeof(string))
        return null;
      Type unitType = unit.GetType();
      if (unitType == typeof(MomentumUnit) || unitType == typeof(MomentumEx) || unitType.IsSubclassOf(typeof(MomentumEx)))
      {
        return UserUnits.MomentumUnit;
      }
      if(unitType == typeof(LengthUnit) || unitType == typeof(LengthUnitEx) || unitType.IsSubclassOf(typeof(LengthUnitEx)))
      {
        return UserUnits.LengthUnit;
      }
      if (unitType == typeof(AngleUnit) || unitType == typeof(AngleUnitEx) || unitType.IsSubclassOf(typeof(AngleUnitEx)))
      {
        return UserUnits.AngleUnit;
      }
      if (unitType == typeof(ForceUnit) || unitType == typeof(ForceEx) || unitType.IsSubclassOf(typeof(ForceEx)))
      {
        return UserUnits.ForceUnit;
      }
      if (unitType == typeof(SpeedUnit) || unitType == typeof(SpeedEx) || unitType.IsSubclassOf(typeof(SpeedEx)))
      {
        return new SpeedUnit(UserUnits.LengthUnit.getUnit() == Lengthes.mm ? Speed.mmps : Speed.mps);
      }
      return null;
    }
    /// <summary>
    /// Creates a deep clone of the given UnitSet
    /// </summary>
    /// <param name="obj">UnitSet to clone</param>
    /// <returns>A deep clone of the given object. New references are used.</returns>
    public static UnitSet DeepClone(UnitSet obj)
    {
      // Writing the object and reading it back yields a new graph that shares no references with
      // obj.
      using (MemoryStream ms = new MemoryStream())
      {
        BinaryFormatter formatter = new BinaryFormatter();
        formatter.Serialize(ms, obj);
        // Rewinds the stream; without it Deserialize would start reading at the end and fail.
        ms.Position = 0;

        return (UnitSet)formatter.Deserialize(ms);
      }
    }

    /// <summary>
    /// Returns object, so callers must cast the result to UnitSet.
    /// </summary>
    public object Clone()
    {
      return DeepClone(this);
    }

    public override bool Equals(object obj)
    {
      UnitSet other = obj as UnitSet;
      if (other == null) return false;

      // Reference equality is only a shortcut; otherwise all five units must compare equal through
      // their own Equals.
      if (this == obj) return true;

      return this.AngleUnit.Equals(other.AngleUnit) &&
           this.ForceUnit.Equals(other.ForceUnit) &&
           this.LengthUnit.Equals(other.LengthUnit) && this.MomentumUnit.Equals(other.MomentumUnit) &&
           this.SpeedUnit.Equals(other.SpeedUnit);
    }

    public override int GetHashCode()
    {
      // Summing the same five units that Equals compares keeps equal sets hashing to equal values.
      return this.AngleUnit.GetHashCode() +
      this.ForceUnit.GetHashCode() +
      this.MomentumUnit.GetHashCode() + this.LengthUnit.GetHashCode() +
      this.SpeedUnit.GetHashCode();
    }
    
  }
}
