namespace DramevanPlayer.Converters
{
    using System;
    using System.Windows;
    using System.Windows.Data;
    using LiquidTechnologies.Runtime.Net40;

    public class LiquidXmlDateTimeConverter : FrameworkElement, IValueConverter
    {
        public static readonly DependencyProperty DateTimeFormatProperty = DependencyProperty.Register("DateTimeFormat",typeof(string),typeof(LiquidXmlDateTimeConverter),null);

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

            // The value must be an XmlDateTime; anything else throws InvalidCastException.
            XmlDateTime xmlDateTime = (XmlDateTime)value;
            // Taking the UTC form first gives ToLocalTime a consistent base to shift from.
            DateTime dateTime = xmlDateTime.AsUtcDateTime;
            if (!string.IsNullOrEmpty(this.DateTimeFormat))
            {
                DateTime dateTimeLocal = dateTime.ToLocalTime();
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
