/*
 * Builds the reporter label for a log item, or a Visibility for that label, depending on the
 * binding's target type. The label is filled only when SelectedFilter is Detailed and the item's
 * selected choice is "Comment".
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using UnifiedTranslation;
using DramevanPlayer.Model;

namespace DramevanPlayer.Converters
{
    public class LogItemToReporterConverter : FrameworkElement, IValueConverter
    {
        public LogFilterLevel SelectedFilter
        {
            get { return (LogFilterLevel)GetValue(SelectedFilterProperty); }
            set { SetValue(SelectedFilterProperty, value); }
        }

        public static readonly DependencyProperty SelectedFilterProperty =
            DependencyProperty.Register("SelectedFilter", typeof(LogFilterLevel), typeof(LogItemToReporterConverter), new
                                  PropertyMetadata(LogFilterLevel.Basic));
      
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value of any other type throws InvalidCastException here.
            var logItem = (Zalrevel.UnifiedLogLib.AnyLogItemType)value;
            
            // Starting empty means Basic mode and non-comment items both end with no label.
            var reporter = string.Empty;
            if (SelectedFilter == LogFilterLevel.Detailed)
            {
                if (logItem.ChoiceSelectedElement == "Comment")
                    reporter = logItem.Comment.Reporter;

                // The "DEBRIEFVIEWER" reporter is blanked so it never shows a label.
                if (reporter == "DEBRIEFVIEWER") reporter = string.Empty;
                // A reporter "Nurse" becomes "Nurse:"; an empty reporter stays empty.
                if (!string.IsNullOrEmpty(reporter)) reporter += ":";
            }

            // For a Visibility target, an empty label collapses the element, so in Basic mode it
            // is always collapsed.
            if (targetType == typeof(Visibility))
            {
                if (string.IsNullOrEmpty(reporter))
                    return Visibility.Collapsed;
                return Visibility.Visible;
            }
            return reporter;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
