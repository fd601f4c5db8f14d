using System;
using System.ComponentModel.DataAnnotations;

namespace Norlerex.Smart.Services.Shared.DataAnnotations;

/// <summary>
/// Valid when the value is empty, an IPv4/IPv6 address or a well-formed host name.
/// </summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter)]
public sealed class IpAddressAttribute : ValidationAttribute
{
    public override bool IsValid(object value)
    {
        var text = value as string;
        return string.IsNullOrEmpty(text) || Uri.CheckHostName(text) != UriHostNameType.Unknown;
    }
}
