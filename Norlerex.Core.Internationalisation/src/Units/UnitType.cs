#nullable enable

namespace Norlerex.Core.Internationalisation.Units;

/// <summary>
/// List of all possibilities to init a unit
/// </summary>
public enum UnitType
{
    /// <summary>
    /// The unit kinds that UnitAttribute can attach; NoUnit marks a value without a unit.
    /// </summary>
    AccelerationLinear,
    AccelerationRotative,
    Angle,
    CalibrationValue,
    Current,
    Force,
    Length,
    NoUnit,
    RotationalSpeed,
    Speed,
    Temperature,
    Time,
    Torque,
    NM,
    ScrewTime,
    msec,
    rpm,
}
