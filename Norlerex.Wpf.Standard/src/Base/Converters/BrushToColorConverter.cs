/*
 * Turns a brush into a WPF Color for bindings that expect a Color. A SolidColorBrush yields its
 * own color; null, gradient brushes and any other input yield black.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace Norlerex.Wpf.Standard.Base.Converters;

public class BrushToColorConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        var color = value as SolidColorBrush;
        return color?.Color ?? Colors.Black;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
