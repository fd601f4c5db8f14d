/*
 * Translates string values for display through a translation service shared by every instance.
 * Values that are not strings pass through unchanged, and so do strings while no service is set.
 * Writing back to the source is skipped.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Norlerex.Core.Internationalisation.Language;

namespace Norlerex.Wpf.Standard.Base.Converters;

[ValueConversion(typeof(string), typeof(string))]
public class TranslateConverter : IValueConverter
{
    public TranslateConverter()
    {
    }

    /// <summary>
    /// The service goes into the static property, so creating one instance with a service changes
    /// the translations of every instance.
    /// </summary>
    public TranslateConverter(ITranslationService service)
    {
        TranslationService = service;
    }

    /// <summary>
    /// Static, so it is shared by all converters; until it is set, Convert returns its input
    /// unchanged.
    /// </summary>
    public static ITranslationService TranslationService { get; set; }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is string valueAsString)
        {
            if (TranslationService == null) return value;

            return TranslationService.Translate(valueAsString);
        }

        return value;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Binding.DoNothing tells WPF to leave the source value as it is.
        return Binding.DoNothing;
    }
}
