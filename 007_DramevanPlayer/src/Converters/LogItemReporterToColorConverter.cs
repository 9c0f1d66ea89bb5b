/*
 * Gives each comment reporter a stable colour while the Detailed filter is selected. The converter
 * instance keeps a list of ReporterColor slots, seeded with eight hex colours and empty names. A
 * reporter seen for the first time claims the first unnamed slot. Once all eight slots are named,
 * a random colour is appended for it. Assignment depends on the order in which items are converted
 * and is separate for each converter instance. Non-comment items, DEBRIEFVIEWER, empty reporters
 * and the Basic filter all give a transparent brush.
 */
namespace DramevanPlayer.Converters
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Data;
    using DramevanPlayer.Model;
    using Zalrevel.UnifiedLogLib;
    using System.Windows.Media;

    /// <summary>
    /// Pairs a six-digit RRGGBB hex string, without a leading #, with a reporter name. An empty
    /// name marks the slot as free.
    /// </summary>
    public class ReporterColor
    {
        public ReporterColor(string reporterColor, string reporterName)
        {
            this.ReporterName = reporterName;
            this.Color = reporterColor;
        }

        public string ReporterName
        {
            get;
            set;
        }

        public string Color
        {
            get;
            set;
        }
    }

    public class LogItemReporterToColorConverter : FrameworkElement, IValueConverter
    {
        public static readonly DependencyProperty SelectedFilterProperty = DependencyProperty.Register("SelectedFilter", typeof(LogFilterLevel), typeof(LogItemReporterToColorConverter), new PropertyMetadata(LogFilterLevel.Basic));
      
        /// <summary>
        /// Changed during Convert as reporters claim slots. Slots are never released, so the list
        /// only grows past eight entries.
        /// </summary>
        private List<ReporterColor> _reporterColors;

        public LogItemReporterToColorConverter()
            : base()
        {
            // The order of these entries is the order in which new reporters receive colours: the
            // first reporter gets 000AC7, the second D60000, and so on.
            _reporterColors = new List<ReporterColor>();
            _reporterColors.Add(new ReporterColor("000AC7", String.Empty));
            _reporterColors.Add(new ReporterColor("D60000", String.Empty));
            _reporterColors.Add(new ReporterColor("1580B7", String.Empty));
            _reporterColors.Add(new ReporterColor("8000C7", String.Empty));
            _reporterColors.Add(new ReporterColor("FEA700", String.Empty));
            _reporterColors.Add(new ReporterColor("93C700", String.Empty));
            _reporterColors.Add(new ReporterColor("FFC801", String.Empty));
            _reporterColors.Add(new ReporterColor("A13408", String.Empty));
        }

        public LogFilterLevel SelectedFilter
        {
            get { return (LogFilterLevel)GetValue(SelectedFilterProperty); }
            set { SetValue(SelectedFilterProperty, value); }
        }

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            AnyLogItemType anyLogItem = (AnyLogItemType)value;
            string reporter = String.Empty;
            SolidColorBrush res = null;
            // SelectedFilter defaults to Basic through its metadata, so colours stay off until the
            // filter is set to Detailed.
            if (SelectedFilter == LogFilterLevel.Detailed)
            {
                // Only Comment items carry a reporter here. Every other choice leaves the reporter
                // empty and ends as transparent. The value must be a non-null AnyLogItemType for
                // this switch to be reached.
                switch (anyLogItem.ChoiceSelectedElement)
                {
                    case "Comment":
                        reporter = anyLogItem.Comment.Reporter;
                        break;
                    case "InstructorFeedback":
                        break;
                    case "DrugEvent":
                        break;
                    case "ParameterValues" :
                        break;
                    case "event_" :
                        break;
                    case "FastForwardStart" :
                        break;
                    case "FastForwardStop" :
                        break;
                    case "InitialParameterValues" :
                        break;
                    default:
                        break;
                }

                // DEBRIEFVIEWER is mapped to empty, so its comments stay transparent and never use
                // up a colour slot.
                if (reporter == "DEBRIEFVIEWER")
                    reporter = String.Empty;

                if (String.IsNullOrEmpty(reporter))
                    return new SolidColorBrush(Colors.Transparent);
               
                string colorValue = String.Empty;

                // An exact, case-sensitive name match. A reporter that is already known gets the
                // same colour on every call.
                var reporterColor = _reporterColors.Where(x => x.ReporterName == reporter).FirstOrDefault();
                if (reporterColor == null)
                {
                    // Look for an empty spot
                    var nullReporterColor = _reporterColors.Where(x => x.ReporterName == String.Empty).FirstOrDefault();
                    // Null here means all eight seeded slots already have reporter names.
                    if (nullReporterColor == null)
                    {
                        // Create a new colour
                        System.Random rnd = new Random();
                        // Next(0x1000000) yields 0 to 16777215, and X6 formats it as six uppercase
                        // hex digits. For example, 255 becomes "0000FF".
                        nullReporterColor = new ReporterColor(String.Format("{0:X6}", rnd.Next(0x1000000)), reporter);
                        _reporterColors.Add(nullReporterColor);
                    }
                    // This name assignment is what claims a free seeded slot. For a newly created
                    // entry it only repeats the name passed to the constructor.
                    nullReporterColor.ReporterName = reporter;
                    colorValue = nullReporterColor.Color;
                }
                else
                {
                    colorValue = reporterColor.Color;
                }

                // Splits the hex string into red, green and blue pairs at full alpha. For example,
                // "D60000" gives R 214, G 0, B 0.
                res = new SolidColorBrush(Color.FromArgb(255, System.Convert.ToByte(colorValue.Substring(0, 2), 16), System.Convert.ToByte(colorValue.Substring(2, 2), 16), System.Convert.ToByte(colorValue.Substring(4, 2), 16)));
            }
            else
                res = new SolidColorBrush(Colors.Transparent);


            return res;
        }

        /// <summary>
        /// Returns Color.ToString, which has the form "#AARRGGBB", such as "#FFD60000". This
        /// differs from the six-digit strings kept in the slots, and the slot list is not touched.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            SolidColorBrush brush = (SolidColorBrush)value;
            return brush.Color.ToString();
        }

        #endregion
    }
}
