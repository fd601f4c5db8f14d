/*
 * Memberless marker attribute allowed on classes, enums, properties and fields.
 */
using System;

namespace Norlerex.Smart.WebApi.OpcUa.Infrastructure.Events;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Enum | AttributeTargets.Property | AttributeTargets.Field)]
public sealed class OpcAutoUpdateAttribute : Attribute
{
}
