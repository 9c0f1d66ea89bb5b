/*
 * Shortens a value so each entry of StringList gets an equal share of MaximumTotalLength. A value
 * that is too long is cut, and its last two characters become dots. Only the count of StringList
 * is used, not its contents.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace DramevanPlayer.Converters
{
    public class StringLimiterConverter : FrameworkElement, IValueConverter
    {
        public List<string> StringList
        {
            get { return GetValue(StringListProperty) as List<string>; }
            set { SetValue(StringListProperty, value); }
        }

        public int MaximumTotalLength
        {
            get { return (int)GetValue(MaximumTotalLengthProperty); }
            set { SetValue(MaximumTotalLengthProperty, value); }
        }

        public static readonly DependencyProperty StringListProperty =
            DependencyProperty.Register("StringList", typeof(List<string>), typeof(StringLimiterConverter), new PropertyMetadata(null)
                );


        public static readonly DependencyProperty MaximumTotalLengthProperty =
            DependencyProperty.Register("MaximumTotalLength", typeof(int), typeof(StringLimiterConverter), new PropertyMetadata(0)
              );

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return string.Empty;

            // With a total of 30 and 3 strings, each gets 10. StringList must be set and
            // non-empty; null throws and an empty list divides by zero.
            var maxLength = MaximumTotalLength/StringList.Count;
            const int dotsLength = 2;

            if (value.ToString().Length > maxLength)
            {
                // "Administrator" (13 chars) with a share of 10 becomes "Administ..". The share
                // must be at least 2 for Substring to succeed.
                return value.ToString().Substring(0, maxLength - dotsLength).PadRight(maxLength, '.');
            }

            // Short values are returned as the original object, not converted to a string.
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
