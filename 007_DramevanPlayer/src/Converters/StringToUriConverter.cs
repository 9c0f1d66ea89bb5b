/*
 * Binding converter that turns a string into a relative or absolute Uri. Null input and strings
 * that Uri.TryCreate rejects both yield null, and converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace DramevanPlayer.Converters
{
    public class StringToUriConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return null;

            // A non-string value fails this cast.
            string str = (string)value;

            Uri uri = null;

            Uri.TryCreate(str, UriKind.RelativeOrAbsolute, out uri);

            return uri;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new System.NotSupportedException(); 
        }

        #endregion
    }
}
