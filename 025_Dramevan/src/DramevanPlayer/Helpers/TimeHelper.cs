using System;
using System.Collections.Generic;
using System.Linq;
using Zalrevel.UnifiedLogLib;
using Dramevan.Shared;
using Dramevan.Poco;
using DramevanPlayer.Helpers;

namespace DramevanPlayer.Helpers
{
    /// <summary>
    /// One mapping point between the video timeline and model time, with optional fast-forward
    /// length in seconds.
    /// </summary>
    public struct TimeLineFixPoint
    {
        public long timelineTime;
        public long timelineTimeIncludingFastForwards;
        public long modelTime;
        public bool isFastForward;
        public int fastForwardSeconds;

        public TimeLineFixPoint(long timelineTime, long timelineTimeIncludingFastForwards, long modelTime, bool isFastForward, int fastForwardSeconds)
        {

            this.timelineTime = timelineTime;
            this.timelineTimeIncludingFastForwards = timelineTimeIncludingFastForwards;
            this.modelTime = modelTime;
            this.isFastForward = isFastForward;
            this.fastForwardSeconds = fastForwardSeconds;
        }
    }
    /// <summary>
    /// Helper class for timestamp conversion and initializing adjusted dates
    /// </summary>
    public static class TimeHelper
    {
        public const long SecondTicks = 10000000;
        public const long MillisecondTicks = 10000;
        public const long TwentyFourHoursTicks = 864000000000;
        /// <summary>
        /// Shared static state for the whole process, so all requests and sessions see the same
        /// adjustment and fix points; zero means not yet set.
        /// </summary>
        static long _adjustmentDateTime = 0;

        static List<TimeLineFixPoint> _timeStampToTicks = new List<TimeLineFixPoint>();

        static long _fastforwardSeconds = 0;
        
        /// <summary>
        /// Clear timestamp to ticks list
        /// </summary>
        public static void ClearTimeStampToTicks()
        {
            _timeStampToTicks.Clear();
        }

        /// <summary>
        /// Add conversions between timstamp -> ticks on the model
        /// </summary>
        /// <param name="timestamp"></param>
        /// <param name="timelineTimeIncludingFastForwards"></param>
        /// <param name="when_msec"></param>
        /// <param name="isFastForward"></param>
        /// <param name="fastForwardSeconds"></param>
        public static void AddTimeStampToTicks(long timestamp, long timelineTimeIncludingFastForwards, long when_msec, bool isFastForward, int fastForwardSeconds)
        {
            _timeStampToTicks.Add(new TimeLineFixPoint(timestamp, timelineTimeIncludingFastForwards, when_msec, isFastForward, fastForwardSeconds));
        }
        /// <summary>
        /// Initialize adjusted current datetime for conversions to timeline
        /// </summary>
        /// <param name="timestamp"></param>        /// <param name="forceSet">force set else only set if it's not yet already set from outside</param>
        public static void InitializeAdjustedDateTime(long timestamp, bool forceSet = false)
        {
            if (_adjustmentDateTime == 0 || forceSet)
            {
                // The origin sits 24 hours before the given timestamp, so a timestamp equal to it
                // maps to 864,000,000,000 ticks (86,400 s) on the timeline.
                _adjustmentDateTime = timestamp - TwentyFourHoursTicks;
            }
        }

        /// <summary>
        /// Convert from current time to Silverlight video timestamp
        /// </summary>
        /// <param name="timestamp"></param>
        /// <returns></returns>
        public static long ConvertToSilverlightVideoTimeStamp(long timestamp)
        {
            // Returns -1 until an adjustment time has been set.
            if (_adjustmentDateTime <= 0)
            {
                return -1;
            }

            return timestamp - _adjustmentDateTime;
        }

        /// <summary>
        /// Convert Silverlight video time to current datetime
        /// </summary>
        /// <param name="timestamp"></param>
        /// <returns></returns>
        public static long ConvertFromSilverlightVideoTimeStamp(long timestamp)
        {
            if (_adjustmentDateTime <= 0)
            {
                return -1;
            }

            return timestamp + _adjustmentDateTime;
        }

        /// <summary>
        /// Convert current time to Silverlight time stamp (in seconds)
        /// </summary>
        /// <param name="timestamp"></param>
        /// <returns></returns>
        public static long ConvertToTimeLineTimeStamp(long timestamp)
        {
            if (_adjustmentDateTime <= 0)
            {
                return -1;
            }

            // Result is whole seconds, rounded, e.g. 864,015,000,000 ticks after the origin gives
            // 86,402.
            return (long)Math.Round(1.0 * (timestamp - _adjustmentDateTime) / SecondTicks);
        }

        public static int ConvertToTimeLineTimeStamp(int when_msec)
        { return (int)Math.Round((double)when_msec / 1000.0); }

        /// <summary>
        /// Convert from Silverlight timeline time stamp (passed to LoadCPRVideo methods) back
        /// to current time.
        /// </summary>
        /// <param name="timeLineTimestamp"></param>
        /// <returns></returns>
        public static long ConvertFromTimeLineTimeStamp(long timeLineTimestamp)
        {
            if (_adjustmentDateTime <= 0)
            {
                return -1;
            }

            // Inverse of the seconds conversion, losing the sub-second part that was rounded off.
            return timeLineTimestamp*SecondTicks+_adjustmentDateTime;
        }

        public static long ApproximateTicksFromTimeLine(long timelineTime)
        {

            if (_timeStampToTicks.Count() < 0) return -1;

            // Nearest fix point at or before the given timeline time; with none, FirstOrDefault
            // yields a default point with all fields zero.
            TimeLineFixPoint? before = _timeStampToTicks
                .Where(entry => entry.timelineTimeIncludingFastForwards <= timelineTime)
                .OrderByDescending(entry=>entry.timelineTimeIncludingFastForwards)
                .FirstOrDefault();

            List<TimeLineFixPoint> afterList = _timeStampToTicks
                .Where(entry => entry.timelineTimeIncludingFastForwards > timelineTime && entry.modelTime > before.Value.modelTime)
                .ToList();

            // When no later fix point exists, min is 0 and the default point is used as after,
            // which usually makes ydiff non-zero with a negative xdiff.
            var min = afterList.Count > 0 ? afterList.Min(e => e.modelTime) : 0;

            TimeLineFixPoint? after = afterList.Where(entry => entry.modelTime == min).OrderBy(entry=>entry.timelineTimeIncludingFastForwards).FirstOrDefault();

            var xdiff = after.Value.timelineTimeIncludingFastForwards - before.Value.timelineTimeIncludingFastForwards;
            if (xdiff == 0)
            {
                return before.Value.timelineTimeIncludingFastForwards*MillisecondTicks;
            }

            var ydiff = after.Value.modelTime - before.Value.modelTime;
            if (ydiff == 0)
            {
                return after.Value.timelineTimeIncludingFastForwards * MillisecondTicks;
            }
            var result = before.Value.modelTime * MillisecondTicks;

            // Linear interpolation between the two fix points, e.g. halfway between model times
            // 1,000 and 3,000 ms gives 2,000 ms, i.e. 20,000,000 ticks.
            result += ((timelineTime - before.Value.timelineTimeIncludingFastForwards) * ydiff * MillisecondTicks) / xdiff;
            // Fast-forward seconds up to this point are added back so the result lands on the
            // model clock.
            result += GetFastForwardSeconds(timelineTime) * SecondTicks;
            return result;
        }

        /// <summary>
        /// add all fastforwards up to the timelineTime
        /// </summary>
        /// <param name="timelineTime">xaxis timeline</param>
        /// <returns></returns>
        public static long GetFastForwardSeconds(long timelineTime)
        {
            int result = 0;
            // Compares against timelineTime, not timelineTimeIncludingFastForwards.
            foreach (var fixpoint in _timeStampToTicks.Where(x=>x.isFastForward && x.timelineTime <= timelineTime).ToList())
            {
                result += fixpoint.fastForwardSeconds;
            }
            return result;
        }
        /// <summary>
        /// only return last fastforward length in seconds when called
        /// </summary>
        /// <param name="timelineTime">xaxis timeline</param>
        /// <returns></returns>
        public static long GetLastFastForwardLengthInSeconds(long timelineTime)
        {
            var fixpoint = _timeStampToTicks.Where(x => x.isFastForward && x.timelineTime <= timelineTime).OrderBy(x=>x.timelineTime).LastOrDefault();
            // With no matching fix point, the default point yields 0.
            return fixpoint.fastForwardSeconds;
        }

        public static bool IsWithinFastforward(long modelTime, out long fastForwardStart)
        {
            fastForwardStart = 0;
            var fixpoint = _timeStampToTicks.Where(x => x.isFastForward && x.modelTime <= modelTime).LastOrDefault();
            // True only strictly inside the skipped stretch, e.g. a start at 10,000 ms of 5 s
            // covers 10,001 to 14,999 ms.
            if (fixpoint.isFastForward && (modelTime > fixpoint.modelTime) && (modelTime < fixpoint.modelTime + fixpoint.fastForwardSeconds * 1000))
            {
                fastForwardStart = fixpoint.modelTime;
                return true;
            }
            return false;
        }

        public static List<TimeLineFixPoint> GetFastForwards()
        {
            return _timeStampToTicks.Where(x => x.isFastForward).ToList();
        }

        public static long GetLogElementTypeTimeStamp(LogElementType logitem, Log eventlog, bool timeLineCompatible = true)
        {
            if (logitem != null && logitem.IsValidTimestamp)
            {
                if (timeLineCompatible)
                {
                    //add offset here so it will be synced, otherwise all generated comments                    are added in the future
                    return ConvertToTimeLineTimeStamp(logitem.Timestamp + TimelineEventlogHelper.Offset);
                }
                return logitem.Timestamp;
            }

            //default view when no time stamp.. might need to revert to being the base time if some logitems do not have the timestamp
            var baseTime = eventlog != null ? eventlog.SessionDateTime_UTC.AsUtcDateTime : DateTime.FromFileTimeUtc(0);

            if (eventlog != null && logitem != null)
            {
                var start = TimelineEventlogHelper.FindRecordingStart(eventlog);
                if (start != null)
                {
                    DateTime startTime = new DateTime();
                    // A zero timestamp on the recording start means it had none, so its time is
                    // derived from the session start plus its offset.
                    if (start.Timestamp != 0)
                    {
                        startTime = DateTime.FromFileTimeUtc(start.Timestamp);
                    }
                    else
                    {
                        startTime = baseTime.AddMilliseconds(start.When_msec);
                    }
                    if (timeLineCompatible)
                    {
                        // The item offset is counted from the recording start, not the session
                        // start.
                        DateTime logitemTime = startTime.AddMilliseconds(logitem.When_msec);
                        return ConvertToTimeLineTimeStamp(logitemTime.ToFileTimeUtc());
                    }

                    return startTime.AddMilliseconds(logitem.When_msec).ToFileTimeUtc();
                }
            }
            if (logitem != null)
            {
                if (timeLineCompatible)
                {
                    DateTime time = baseTime.AddMilliseconds(logitem.When_msec); // Handle extraordinary case where Log has no recording_start event and therefore
                    //                       // a SessionDateTime can't be calculated.

                    return ConvertToTimeLineTimeStamp(time.ToFileTimeUtc());
                }

                return baseTime.AddMilliseconds(logitem.When_msec).ToFileTimeUtc();
            }
            // Returned only when logitem is null.
            return 0;
        }

        public static string FormatTime(LogElementType logItem)
        {
            return FormatTimeOnWhen_msec(logItem.When_msec);
        }

        private static string FormatTimeOnWhen_msec(int when_msec)
        {
            var span = TimeSpan.FromMilliseconds(Convert.ToDouble(when_msec));
            string str = "{0:mm}:{0:ss}";
            if (span.TotalMilliseconds >= 3600000)
            {
                // Spans of one hour or more add the hours field; whole days are not shown.
                str = "{0:hh}:{0:mm}:{0:ss}";
            }
            // Rounds half-second and up to the next whole second, e.g. 59,500 ms shows as 01:00.
            if (span.Milliseconds > 499)
            {
                // Round upwards since milliseconds part is > 0.5
                span = new TimeSpan(span.Days, span.Hours, span.Minutes, span.Seconds + 1, 0);
            }
            return string.Format(str, span);
        }

        public static long FastforwardSeconds
        {
            get { return _fastforwardSeconds; }
            set { _fastforwardSeconds = value; }
        }

    }
}
