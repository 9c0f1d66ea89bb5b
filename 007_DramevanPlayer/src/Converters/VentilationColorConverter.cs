/*
 * Picks the OK or NOK brush for a ventilation volume, depending on whether the volume falls inside
 * the range set by VentilationCorrectVolumeMin and VentilationCorrectVolumeMax. Both bounds are
 * dependency properties so they can be set in XAML. The brushes are read from the application
 * resources under the keys "VentilationOKColor" and "VentilationNOKColor".
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace DramevanPlayer.Converters
{
    public class VentilationColorConverter : FrameworkElement, IValueConverter
    {
        public int VentilationCorrectVolumeMin
        {
            get { return (int)GetValue(VentilationCorrectVolumeMinProperty); }
            set { SetValue(VentilationCorrectVolumeMinProperty, value); }
        }

        public int VentilationCorrectVolumeMax
        {
            get { return (int)GetValue(VentilationCorrectVolumeMaxProperty); }
            set { SetValue(VentilationCorrectVolumeMaxProperty, value); }
        }

        /// <summary>
        /// Both bounds default to 0, so until they are set only a volume of 0 counts as OK.
        /// </summary>
        public static readonly DependencyProperty VentilationCorrectVolumeMinProperty =
            DependencyProperty.Register("VentilationCorrectVolumeMin", typeof(int), typeof(VentilationColorConverter), new PropertyMetadata(0)
                );

        public static readonly DependencyProperty VentilationCorrectVolumeMaxProperty =
           DependencyProperty.Register("VentilationCorrectVolumeMax", typeof(int), typeof(VentilationColorConverter), new PropertyMetadata(0)
               );
        
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return null;
            
            // The value must be a boxed int; other numeric types such as double throw
            // InvalidCastException.
            var ventilationVolume = (int)value;

            // Both bounds are inclusive. With min 500 and max 600, the values 500 and 600 are OK
            // and 601 is NOK.
            if (ventilationVolume >= VentilationCorrectVolumeMin && ventilationVolume <= VentilationCorrectVolumeMax)
            {
                // Gives null if the resource is missing or is not a SolidColorBrush.
                return Application.Current.Resources["VentilationOKColor"] as SolidColorBrush;
            }
            else
            {
                return Application.Current.Resources["VentilationNOKColor"] as SolidColorBrush;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
