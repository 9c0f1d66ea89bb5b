/*
 * Formats a timeline timestamp as the time elapsed since StartTime, plus any fast-forward seconds,
 * as mm:ss or hh:mm:ss. Both timestamps go through TimeHelper before they are subtracted. Zero,
 * unparsable or earlier-than-start input gives "00:00".
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using DramevanPlayer.Helpers;

namespace DramevanPlayer.Converters
{
    public class RelativeTicksToDateTimeConverter : FrameworkElement, IValueConverter
    {
        public long StartTime
        {
            get { return (long)GetValue(StartTimeProperty); }
            set { SetValue(StartTimeProperty, value); }
        }

        public static readonly DependencyProperty StartTimeProperty =
          DependencyProperty.Register("StartTime", typeof(long), typeof(RelativeTicksToDateTimeConverter), new PropertyMetadata(86400L));
      
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return null;

            // A StartTime of 0 always gives "00:00".
            if (StartTime == 0)
                return "00:00";

            var tick = 0L;
            // If parsing fails, tick stays 0 and the next check returns "00:00".
            Int64.TryParse(value.ToString(), out tick);
            if (tick == 0)
                return "00:00";

            var timelineTick = TimeHelper.ConvertFromTimeLineTimeStamp(tick);
            timelineTick -= TimeHelper.ConvertFromTimeLineTimeStamp(StartTime);

            // A timestamp before the start is clamped to "00:00".
            if (timelineTick < 0)
                return "00:00";

            // Fast-forward seconds for this tick are added as ticks, at 10,000,000 per second.
            timelineTick += TimeHelper.GetFastForwardSeconds(tick) * ((long)TimeSpan.TicksPerSecond);
            var ts = TimeSpan.FromTicks(timelineTick);

            var timeSpanFormat = "{0:mm}:{0:ss}";
            // At one hour or more the hours are shown. For example 59 min 59 s gives "59:59", and
            // 1 h 2 min 5 s gives "01:02:05". The hh specifier shows only 0–23, so whole days are
            // not shown.
            if (ts.TotalMilliseconds >= 3600000)
                timeSpanFormat = "{0:hh}:{0:mm}:{0:ss}";

            return string.Format(timeSpanFormat, ts);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
