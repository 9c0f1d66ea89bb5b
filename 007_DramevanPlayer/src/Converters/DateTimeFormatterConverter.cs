/*
 * Formats a DateTime for display after converting it to local time. When the DateTimeFormat
 * dependency property is set, it is used as the format string; otherwise the culture's default
 * date and time format is used. Deriving from FrameworkElement lets DateTimeFormat be set or bound
 * in XAML.
 */
namespace DramevanPlayer.Converters
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;

    public class DateTimeFormatterConverter : FrameworkElement, IValueConverter
    {
        public static readonly DependencyProperty DateTimeFormatProperty = DependencyProperty.Register("DateTimeFormat", typeof(string), typeof(DateTimeFormatterConverter), null);

        public string DateTimeFormat
        {
            get { return GetValue(DateTimeFormatProperty) as string; }
            set { SetValue(DateTimeFormatProperty, value); }
        }

        #region IValueConverter Members 

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
                return null;

            // The value must be a boxed DateTime; other types throw InvalidCastException.
            DateTime dateTime = (DateTime)value;
            if (!string.IsNullOrEmpty(this.DateTimeFormat))
            {
                // ToLocalTime treats a value of Unspecified kind as UTC, so stored times are
                // expected to be UTC or Local.
                DateTime dateTimeLocal = dateTime.ToLocalTime();
                // An invalid custom format string throws FormatException here.
                return dateTimeLocal.ToString(this.DateTimeFormat, culture);
            }
            else
                return dateTime.ToLocalTime().ToString(culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
