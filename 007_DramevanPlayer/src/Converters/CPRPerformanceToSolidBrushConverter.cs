/*
 * Picks the brush for a CPR performance value. Null values and view models with a zero threshold
 * give opaque black. A score that the view model's CprProtocol rules out, named by the converter
 * parameter, gives mid grey. Every other value gets one of three application brush resources by
 * comparing it with the advanced and basic thresholds. The view model is read from the converter's
 * own DataContext, which is why it derives from FrameworkElement.
 */
namespace DramevanPlayer.Converters
{
    using System;
    using System.Windows.Data;
    using DramevanPlayer.ViewModels;
    using System.Windows;
    using System.Windows.Media;

    public class CPRPerformanceToSolidBrushConverter : FrameworkElement, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null) return new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
            // Can be null when no DataContext has been set. IsGrey and the threshold check below
            // both handle that case.
            var vm = (BLSResultViewModel)DataContext;
            // The bound value must be a boxed double. Any other non-null type throws
            // InvalidCastException here.
            var performance = (double)value;

            // The grey check runs before the threshold check, so a ruled-out score is grey even
            // when the thresholds are zero.
            var setGrey = IsGrey(vm, parameter);
            if (setGrey) return new SolidColorBrush(Color.FromArgb(255, 127, 127, 127));

            if (vm == null || vm.CategoryThresholdAdvanced == 0 || vm.CategoryThresholdBasic == 0)
                return new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));

            // Thresholds are checked from highest to lowest, so a value at or above both gets the
            // advanced brush. With advanced 90 and basic 50: 95 picks the 90_100 brush, 60 picks
            // 50_70, and 40 falls through to 0_50.
            if (performance >= vm.CategoryThresholdAdvanced)
                return Application.Current.Resources["CPRPerformance90_100SolidColorBrush"];
            if (performance >= vm.CategoryThresholdBasic)
                return Application.Current.Resources["CPRPerformance50_70SolidColorBrush"];

            return Application.Current.Resources["CPRPerformance0_50SolidColorBrush"];
        }

        /// <summary>
        /// Decides from the parameter and the CPR protocol whether an overall score is to be greyed out.
        /// Parameter cannot be a Binding
        /// </summary>
        private bool IsGrey(BLSResultViewModel vm, object parameter)
        {
            if (parameter == null || vm == null) return false;
            // ToString lets the parameter be a plain string set in XAML. The comparisons below are
            // exact and case-sensitive.
            var paramAsString = parameter.ToString();

            // CprProtocol 1 greys only the VentOverallScore parameter and 2 greys only
            // CompOverallScore. Every other pairing is not greyed.
            if ("VentOverallScore" == paramAsString && 1 == vm.CprProtocol) { return true; }
            if ("CompOverallScore" == paramAsString && 2 == vm.CprProtocol) { return true; }
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
