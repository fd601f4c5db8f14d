/*
 * Maps a bool to Visibility with the meaning reversed: false or null shows the element, and true
 * hides it with Hidden, so it still takes up layout space.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Norlerex.Wpf.Standard.Base.Converters;

public class InvertedBoolToVisibleOrHiddenConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value == null) return Visibility.Visible;

        if ((bool)value) return Visibility.Hidden;

        return Visibility.Visible;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Only Visible maps back to false; Hidden and Collapsed both map back to true, as does
        // null.
        if (value == null) return true;

        if ((Visibility)value == Visibility.Visible) return false;

        return true;
    }
}
