/*
 * Turns the converter's own SelectedFilter setting into a bool or a Visibility, and never looks at
 * the bound value. It derives from FrameworkElement so that SelectedFilter can be a dependency
 * property set or bound in XAML.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using DramevanPlayer.Model;

namespace DramevanPlayer.Converters
{
    // Also used to disable special features on some cases
    public class DetailedFilterLevelToVisibilityConverter : FrameworkElement, IValueConverter
    {
        public LogFilterLevel SelectedFilter
        {
            get { return (LogFilterLevel)GetValue(SelectedFilterProperty); }
            set { SetValue(SelectedFilterProperty, value); }
        }

        /// <summary>
        /// Defaults to Basic, so until it is set Convert returns false or Collapsed.
        /// </summary>
        public static readonly DependencyProperty SelectedFilterProperty =
            DependencyProperty.Register("SelectedFilter", typeof(LogFilterLevel), typeof(DetailedFilterLevelToVisibilityConverter), new
                                  PropertyMetadata(LogFilterLevel.Basic));
      
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A bool target lets the same instance drive properties such as IsEnabled; every other
            // target type gets a Visibility.
            if (targetType == typeof(bool))
            {
                if (SelectedFilter == LogFilterLevel.Detailed)
                    return true;
                return false;
            }

            if (SelectedFilter == LogFilterLevel.Detailed)
                return Visibility.Visible;
            return Visibility.Collapsed;
        }

        /// <summary>
        /// One-way only; any attempt to write back throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
