#nullable enable


namespace Norlerex.Core.Internationalisation.Units.Infrastructure;

/// <summary>
/// Interface to indicate if a model or property is a value unit.
/// </summary>
public interface IUnit
{
    /// <summary>
    /// The Value of this property or model represented in the base unit (e.g.: meter)
    /// </summary>
    decimal ValueInBaseUnit { get; set; }

    /// <summary>
    /// The base format of this property or model
    /// </summary>
    UnitDescription BaseFormat { get; }

    /// <summary>
    /// Converts a unit to it's current format
    /// </summary>
    /// <returns></returns>
    FormatedUnit ConvertToFormat();

    /// <summary>
    /// Converts a unit to a target unit format
    /// </summary>
    /// <param name="targetFormat"></param>
    /// <returns></returns>
    FormatedUnit ConvertToFormat(UnitDescription targetFormat);

    /// <summary>
    /// Creates a clone of this instance
    /// </summary>
    /// <returns></returns>
    IUnit Clone();
}
