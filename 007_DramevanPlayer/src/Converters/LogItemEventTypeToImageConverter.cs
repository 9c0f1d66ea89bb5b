namespace DramevanPlayer.Converters
{
    using System;
    using System.Windows;
    using System.Windows.Data;
    using DramevanPlayer.Model;
    using Zalrevel.UnifiedLogLib;

    /// <summary>
    /// Marks a scenario event by the sign of its numeric grade: below zero incorrect, above zero
    /// correct, zero or no valid grade no mark.
    /// </summary>
    public class LogItemEventTypeToImageConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is EventType)
            {
                EventType eventType = (EventType)value;
                if (eventType != null && eventType.IsValidNumericGrade)
                    if (eventType.NumericGrade < 0)
                        return App.Current.Resources["NotCorrectMark"];
                    else if (eventType.NumericGrade > 0)
                        return App.Current.Resources["CorrectMark"];
                    else
                        return App.Current.Resources["NoMark"];
            }

            return App.Current.Resources["NoMark"];
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
