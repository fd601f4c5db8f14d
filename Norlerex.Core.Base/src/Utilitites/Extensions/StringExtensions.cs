using System;

namespace Norlerex.Core.Base.Utilitites.Extensions;

public static class StringExtensions
{
    public static bool IsTheSame(this string value, string other) =>
        string.Equals(value, other, StringComparison.Ordinal);

    public static bool IsTheSameIgnoreCase(this string value, string other) =>
        string.Equals(value, other, StringComparison.OrdinalIgnoreCase);
}
