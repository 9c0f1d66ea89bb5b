/*
 * Chooses a mark resource for a drug event from the sign of its NumericGrade, but only when
 * IsValidNumericGrade holds. Every other case gets NoMark.
 */
namespace DramevanPlayer.Converters
{
    using System;
    using System.Windows;
    using System.Windows.Data;
    using DramevanPlayer.Model;
    using Zalrevel.UnifiedLogLib;

    public class LogItemDrugEventTypeToImageConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is DrugEventType)
            {
                DrugEventType drugEventType = (DrugEventType)value;
                // A negative grade gives NotCorrectMark and a positive one gives CorrectMark. For
                // example, -1 is not correct, 2 is correct and 0 is no mark.
                if (drugEventType != null && drugEventType.IsValidNumericGrade)
                    if (drugEventType.NumericGrade < 0)
                        return App.Current.Resources["NotCorrectMark"];
                    else if (drugEventType.NumericGrade > 0)
                        return App.Current.Resources["CorrectMark"];
                    else
                        return App.Current.Resources["NoMark"];
            }

            // Reached for values that are not a DrugEventType and for events whose grade is not
            // valid.
            return App.Current.Resources["NoMark"];
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
