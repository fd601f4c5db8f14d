/*
 * Negates a bool in both directions, so a binding can show or set the opposite of a bool. A null
 * value becomes true, and a non-null value that is not a bool throws on the cast.
 */
using System;
using System.Globalization;
using System.Windows.Data;
#pragma warning disable CS1591

namespace Norlerex.Wpf.Standard.Base.Converters;

public class InvertedBoolConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value == null) return true;

        return !(bool)value;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value == null) return true;

        return !(bool)value;
    }
}
