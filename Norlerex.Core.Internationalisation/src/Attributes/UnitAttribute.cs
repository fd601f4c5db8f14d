#nullable enable
using System;
using Norlerex.Core.Internationalisation.Enums;
using Norlerex.Core.Internationalisation.Units;

namespace Norlerex.Core.Internationalisation.Attributes;

/// <summary>
/// Specifies the unit of an property, attribute or enum
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Enum | AttributeTargets.Property | AttributeTargets.Field)]
public sealed class UnitAttribute : Attribute
{
    /// <inheritdoc />
    public UnitAttribute(UnitType unit)
    {
        // Records the unit kind of the marked member; no conversion happens here.
        Unit = unit;
    }

    /// <summary>
    /// The Type of this unit
    /// </summary>
    public UnitType Unit { get; }
}
