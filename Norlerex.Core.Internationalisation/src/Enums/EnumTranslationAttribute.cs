#nullable enable
using System;
using Norlerex.Core.Internationalisation.Language.TranslationService;

namespace Norlerex.Core.Internationalisation.Enums;

/// <summary>
/// Specifies that this enum has the ability to present its values in different languages
/// </summary>
[AttributeUsage(AttributeTargets.Enum)]
public sealed class EnumTranslationAttribute : Attribute
{
    #region CTOR

    #endregion
}
