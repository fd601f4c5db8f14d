#nullable enable
using System;
using System.ComponentModel;

namespace Norlerex.Core.Internationalisation.Attributes;

/// <summary>
/// Initiates the localized display name
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Enum | AttributeTargets.Property | AttributeTargets.Field)]
public sealed class LocalizedDisplayNameAttribute : DisplayNameAttribute
{
    /// <inheritdoc />
    public LocalizedDisplayNameAttribute(string resourceName)
    {
        // Stores the resource name as given; nothing here translates it.
        DisplayName = resourceName;
    }

    /// <summary>
    /// The name to display
    /// </summary>
    public override string DisplayName { get; }
}
