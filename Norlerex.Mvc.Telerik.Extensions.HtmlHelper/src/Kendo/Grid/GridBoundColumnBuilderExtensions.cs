/*
 * Sets a Kendo grid bound column's title from its bound model property, translating the
 * LocalizedDisplayNameAttribute key through the translation service or else using the raw member
 * name.
 */
using Norlerex.Core.Internationalisation.Attributes;
using Norlerex.Core.Internationalisation.Language;
using Kendo.Mvc.UI;
using Kendo.Mvc.UI.Fluent;
using System.ComponentModel;
using System.Reflection;

namespace Norlerex.Mvc.Telerik.Extensions.HtmlHelper.Kendo.Grid
{
    public static class GridBoundColumnBuilderExtensions
    {
        public static GridBoundColumnBuilder<TModel> TranslatedTitle<TModel>(this GridBoundColumnBuilder<TModel> builder, ITranslationService translationService) where TModel : class
        {
            // Only public instance properties of TModel match, so a nested member path such as
            // "Address.City" finds none.
            var prop = typeof(TModel).GetProperty(builder.Column.Member, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);

            // When nothing matches, the column keeps its existing title.
            if (prop == null)
                return builder;

            var localizedDisplayAttribute = prop.GetCustomAttribute<LocalizedDisplayNameAttribute>(false);

            // Without the attribute the title is the member name, untranslated.
            builder.Column.Title = localizedDisplayAttribute is object
                                ? translationService.Translate(localizedDisplayAttribute.DisplayName)
                                : builder.Column.Member;

            return builder;
        }
    }
}
