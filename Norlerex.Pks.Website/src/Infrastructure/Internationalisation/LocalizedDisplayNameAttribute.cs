/*
 * Display-name attribute whose text is looked up by resource name in a static translation service
 * each time DisplayName is read, so it follows language changes.
 */
namespace Norlerex.Pks.Website.Infrastructure.Internationalisation;

using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Norlerex.Core.Internationalisation.Language;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Enum | AttributeTargets.Property | AttributeTargets.Field)]
public sealed class LocalizedDisplayNameAttribute : DisplayNameAttribute
{
    private readonly string ResourceName;

    /// <summary>
    /// Shared by every instance of the attribute and assigned at startup; reading DisplayName
    /// before then throws.
    /// </summary>
    public static ITranslationService TranslationService { get; set; }

    public LocalizedDisplayNameAttribute(string resourceName)
    {
        ResourceName = resourceName;
    }

    public override string DisplayName => TranslationService.Translate(ResourceName);
}
