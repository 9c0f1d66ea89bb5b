/*
 * Turns a log item into display text. It passes the item, the bound ScenarioFile and a detailed
 * flag to EventLogTextParser.Convert, then joins the lines that come back with newline characters.
 * SelectedFilter and ScenarioFile are dependency properties, which is why the class derives from
 * FrameworkElement, so both can be bound in XAML.
 */
namespace DramevanPlayer.Converters
{
    using System;
    using System.Windows;
    using System.Windows.Data;
    using DramevanPlayer.Helpers;
    using DramevanPlayer.Model;
    using Zalrevel.ScenarioFileLib;
    using Zalrevel.UnifiedLogLib;

    public class LogItemTextParserConverter : FrameworkElement, IValueConverter
    {
        /// <summary>
        /// Defaults to Basic, so the parser gets a false detailed flag until the filter is set to
        /// Detailed.
        /// </summary>
        public static readonly DependencyProperty SelectedFilterProperty = DependencyProperty.Register("SelectedFilter", typeof(LogFilterLevel), typeof(LogItemTextParserConverter), new PropertyMetadata(LogFilterLevel.Basic));

        /// <summary>
        /// Has no default metadata, so the parser receives null until a scenario is bound.
        /// </summary>
        public static readonly DependencyProperty ScenarioFileProperty = DependencyProperty.Register("ScenarioFile", typeof(ScenarioFile), typeof(LogItemTextParserConverter), null);

        public LogFilterLevel SelectedFilter
        {
            get { return (LogFilterLevel)GetValue(SelectedFilterProperty); }
            set { SetValue(SelectedFilterProperty, value); }
        }

        public ScenarioFile ScenarioFile
        {
            get { return GetValue(ScenarioFileProperty) as ScenarioFile; }
            set { SetValue(ScenarioFileProperty, value); }
        }

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            AnyLogItemType anyLogItem = (AnyLogItemType)value;
            // The detailed flag is true only for LogFilterLevel.Detailed.
            string[] valueArray = EventLogTextParser.Convert(anyLogItem, ScenarioFile, SelectedFilter == LogFilterLevel.Detailed);
            string result = "";
            // A null or empty array leaves the result as an empty string.
            if (valueArray != null && valueArray.Length > 0)
                for (int i = 0; i < valueArray.Length; i++)
                {
                    result += valueArray[i];
                    // The separator goes only between lines. For example, ["A","B","C"] becomes
                    // "A\nB\nC" with no trailing newline.
                    if (i < valueArray.Length - 1)
                        result += '\n';
                }
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
