/*
 * Negates a bound number for one-way bindings, such as mirroring an offset.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace DramevanPlayer.Converters
{
    public class NegateNumberConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Uses dynamic so any numeric type works at run time; the result keeps normal
            // arithmetic typing, so an int stays an int.
            return (dynamic)value * -1;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }     
    }
}
