/*
 * Display-name attribute whose text is looked up by resource key through a static translation
 * service on every read of DisplayName, so it follows whatever language is current. The service
 * must be assigned before first use.
 */
using Norlerex.Core.Internationalisation.Language;
using System;
using System.ComponentModel;

namespace Norlerex.Smart.Website.Infrastructure.Internationalisation
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Enum | AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class LocalizedDisplayNameAttribute : DisplayNameAttribute
    {
        private readonly string ResourceName;

        public static ITranslationService TranslationService { get; set; }

        public LocalizedDisplayNameAttribute(string resourceName)
        {
            ResourceName = resourceName;
        }

        public override string DisplayName => TranslationService.Translate(ResourceName);
    }
}
