/*
 * Decides from a log item's ChoiceSelectedElement whether the item counts as editable. It answers
 * in the form the binding target asks for: Visibility, a double of 1.0 or 0.0, or a bool. Comment,
 * InstructorFeedback, DrugEvent and event_ count as editable. Every other choice, including
 * unknown names, does not. Only the Visibility answer checks the user's role; the double and bool
 * answers ignore it.
 */
namespace DramevanPlayer.Converters
{
    using System;
    using System.Windows;
    using System.Windows.Data;
    using DramevanPlayer.Model;
    using Zalrevel.UnifiedLogLib;

    public class LogItemEditabilityVisibilityConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The answer form is chosen by targetType, so the same converter can feed Visibility,
            // double and bool properties.
            if (targetType == typeof(Visibility))
            {
                // This condition reduces to IsSimViewer or IsUserAdmin. For example, a user who is
                // neither a SimViewer nor an admin gets Collapsed for every item.
                if ((!App.IsSimViewer && App.IsUserAdmin) || App.IsSimViewer)
                {
                    // Null passes this cast and is handled below. A non-null value of another type
                    // throws InvalidCastException.
                    AnyLogItemType logItem = (AnyLogItemType)value;
                    if (logItem == null)
                        return Visibility.Collapsed;

                    // Names are matched exactly and case-sensitively. The explicit non-editable
                    // cases return the same result as default. To add an editable kind, add its
                    // case to all three switches so they stay in step.
                    switch (logItem.ChoiceSelectedElement)
                    {
                        case "Comment":
                            return Visibility.Visible;
                        case "InstructorFeedback":
                            return Visibility.Visible;
                        case "DrugEvent":
                            return Visibility.Visible;
                        case "ParameterValues" :
                            return Visibility.Collapsed;
                        case "event_" :
                            return Visibility.Visible;
                        case "FastForwardStart" :
                            return Visibility.Collapsed;
                        case "FastForwardStop" :
                            return Visibility.Collapsed;
                        case "InitialParameterValues" :
                            return Visibility.Collapsed;
                        default:
                            return Visibility.Collapsed;
                    }
                }
                else
                    return Visibility.Collapsed;
            }
            else if(targetType == typeof(double))
            {
                // Returns a boxed double, matching the target type.
                AnyLogItemType logItem = (AnyLogItemType)value;
                // A null item maps to 0.0, the same answer a non-editable item gets.
                if (logItem == null)
                    return 0.0;

                // This switch uses the same editable set as the Visibility branch, with 1.0 for
                // editable and 0.0 otherwise.
                switch (logItem.ChoiceSelectedElement)
                {
                    case "Comment":
                        return 1.0;
                    case "InstructorFeedback":
                        return 1.0;
                    case "DrugEvent":
                        return 1.0;
                    case "ParameterValues" :
                        return 0.0;
                    case "event_" :
                        return 1.0;
                    case "FastForwardStart" :
                        return 0.0;
                    case "FastForwardStop" :
                        return 0.0;
                    case "InitialParameterValues" :
                        return 0.0;
                    default:
                        return 0.0;
                }
            }
            else if(targetType == typeof(bool))
            {
                AnyLogItemType logItem = (AnyLogItemType)value;
                // A null item is treated as not editable.
                if(logItem == null)
                    return false;

                // The same editable set again, this time answered as true or false.
                switch (logItem.ChoiceSelectedElement)
                {
                    case "Comment":
                        return true;
                    case "InstructorFeedback":
                        return true;
                    case "DrugEvent":
                        return true;
                    case "ParameterValues" :
                        return false;
                    case "event_" :
                        return true;
                    case "FastForwardStart" :
                        return false;
                    case "FastForwardStop" :
                        return false;
                    case "InitialParameterValues" :
                        return false;
                    default:
                        return false;
                }
            }
            // Any other target type, such as object or string, gets null.
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
