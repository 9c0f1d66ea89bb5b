/*
 * Turns a list of device recordings into an ordered timeline of recording intervals and the pause
 * gaps between them. It then converts times between that timeline and one with the pauses cut out.
 * Setting Recordings rebuilds the intervals, so it must happen before any query. A separate list
 * of fast-forward entries, filled from a log by InitializeFastforwards, answers how many seconds
 * were skipped before a timestamp or millisecond offset.
 */
namespace DramevanPlayer.Feed
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Dramevan.Annotations;

    using DramevanPlayer.Model;

    using Zalrevel.UnifiedLogLib;

    public class VideoMapper : IVideoMapper
    {
        #region Fields

        private readonly List<Interval> _intervals = new List<Interval>();
        private readonly List<FastforwardTimes> _fastforwards = new List<FastforwardTimes>();                
        
        #endregion

        #region Properties

        /// <summary>
        /// Write-only, and each assignment discards the earlier intervals and rebuilds them.
        /// </summary>
        [UsedImplicitly]
        public List<DeviceRecording> Recordings
        {
            set
            {
                this._intervals.Clear();
                this._InitializeIntervals(value);
            }
        }

        /// <summary>
        /// Length of the mapped time
        /// </summary>
        public long Length
        { 
            get 
            { 
                // Sums only recording intervals, since RecordingTime is 0 for pauses: for
                // recordings [0,10] and [15,25] this is 20.
                return this._intervals.Aggregate(0L, (length, interval) => length += interval.RecordingTime);            
            } 
        }

        public long Minimum
        {
            get
            {
                // Enumerable.Min throws on an empty sequence, so at least one interval is
                // required.
                return this._intervals.Min(interval => interval.StartTime);
            }
        }

        public long Maximum
        {
            get
            {
                // With pauses, the end is the start plus recorded time only, for example 0 + 20 =
                // 20 instead of the last end 25.
                return this.NumberOfPauses == 0 ? this._intervals.Max(interval => interval.EndTime) : this.Minimum + this.Length;
            }
        }

        /// <summary>
        /// Number of Pauses on this Mapper
        /// </summary>
        public int NumberOfPauses 
        {
            get { return this._intervals.Aggregate(0, (count, interval) => count += interval.IsPause ? 1 : 0); }
        }

        /// <summary>
        /// All the Pauses on this Mapper
        /// </summary>
        public int AllPauseSeconds 
        {
            // Each pause length is truncated to int before summing.
            get { return this._intervals.Aggregate(0, (sum, interval) => sum += interval.IsPause ? (int)interval.Length : 0); }
        }

        /// <summary>
        /// All the Pauses on this Mapper
        /// </summary>
        public List<Interval> Pauses 
        {
            get { return this._intervals.Where(interval => interval.IsPause).ToList(); }
        }
         
        #endregion

        #region API Methods

        public Interval GetInterval(long timelineTime)
        {
            // Returns the first interval with StartTime <= time < EndTime, or null. A time equal
            // to a recording's end belongs to the following pause.
            return this._intervals.FirstOrDefault(interval => interval.IsInside(timelineTime));
        }

        public Interval GetNext(Interval current)
        {
            // Matches by reference, so current must be an instance from this list. Returns null
            // for the last interval or an unknown one.
            for (int index = 0; index < this._intervals.Count; index++)
            {
                if (this._intervals[index] == current && index + 1 < this._intervals.Count)
                {
                    return this._intervals[index + 1];
                }
            }
            return null;
        }

        public long MapTimeExcludePauses(long timelineTime, long modifier = 1)
        {
            // Divides by modifier to reach the intervals' unit, counts the pauses before that
            // point, scales back and subtracts. With [0,10], pause [10,15], [15,25] and modifier
            // 1000, 17000 becomes 17, the pauses before it total 5, and the result is 17000 - 5000
            // = 12000.
            var mappedTime = (timelineTime) - this._ComputePausesExclude(timelineTime / modifier)*modifier;
            return mappedTime;
        }

        public long MapTimeIncludePauses(long time)
        {
            // Works the other way, adding back the pauses that lie before a pause-free time. Times
            // outside every recording window get 0 added.
            return time + this._ComputePausesInclude(time);           
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Only recordings that share the first recording's DeviceId are used, in list order. A gap
        /// where the previous end is before the next start becomes a pause interval, while touching
        /// or overlapping recordings add none.
        /// </summary>
        private void _InitializeIntervals(List<DeviceRecording> recordings)
        {
            var value = 0;
            int index;
            for(index = 0; index < recordings.Count; index++)            
            {
                if(index == 0)
                {
                    this._intervals.Add(new Interval(recordings[index].StartTime, recordings[index].EndTime, false));
                    value = recordings[index].DeviceId;
                }
                else if(recordings[index].DeviceId == value)
                {
                    // This is the last interval added, which belongs to the same device.
                    var previous = this._intervals[this._intervals.Count - 1].EndTime;
                    var current = recordings[index].StartTime;
                    if (previous < current)
                    {
                        this._intervals.Add(new Interval(previous, current, true));
                    }
                    this._intervals.Add(new Interval(recordings[index].StartTime, recordings[index].EndTime, false));
                }
            }
            

            if (this._intervals.Count > 0)
            {
                // The outer bounds are then widened to the earliest start and latest end across
                // all recordings, including other devices. Device 1 at [0,10],[15,20] and device 2
                // at [2,25] give [0,10], pause [10,15], [15,25].
                this._intervals[0].StartTime = recordings.Min(interval => interval.StartTime);
                this._intervals[this._intervals.Count-1].EndTime = recordings.Max(interval => interval.EndTime);
            }
        }

        private long _ComputePausesExclude(long mediaPosition)
        {
            long totalTime = 0;

            // Sums pause lengths in order until reaching the interval that holds the position. If
            // no interval holds it, every pause is counted.
            foreach (var interval in this._intervals)
            {
                if (interval.IsInside(mediaPosition))
                {
                    return totalTime;
                }
                
                if(interval.IsPause)
                {
                    totalTime += interval.Length;
                }
                
            }

            return totalTime;
        }

        /// <summary>
        /// start..pauseStart is a recording's window in pause-free time. A recording met while
        /// start is still 0 sets the window to its own bounds, each later recording shifts it
        /// forward by its length, and pauses add to the running total.
        /// </summary>
        private long _ComputePausesInclude(long mediaPosition)
        {
            long totalTime = 0;
            long start = 0;
            long pauseStart = 0;

            foreach (var interval in this._intervals)
            {
                if (start == 0 && interval.IsPause == false)
                {
                    start = interval.StartTime;
                    pauseStart = interval.EndTime;
                    continue;
                }

                // The test uses the window from before this interval, so the last window is
                // checked after the loop. With [100,110], pause [110,115], [115,125], 105 returns
                // 0, while 112 leaves the loop in window [110,120) and returns 5, giving 117.
                if (mediaPosition >= start && mediaPosition < pauseStart)
                {
                    return totalTime;
                }

                if(interval.IsPause)
                {
                    totalTime += interval.Length;
                }
                else
                {
                    start = pauseStart;
                    pauseStart += interval.Length;
                }
            }

            return mediaPosition >= start && mediaPosition < pauseStart ? totalTime : 0;
        }

        [UsedImplicitly]
        private void _Debug()
        {
            foreach (var interval in this._intervals)
            {
                interval.Debug();
            }
        }

        #endregion

        #region Helper Class


        public class Interval
        {
            #region Fields

            private long _startTime;
            private long _endTime;
            private readonly bool _isPause;

            #endregion

            #region Properties

            public long StartTime
            {
                get { return this._startTime; }
                set { this._startTime = value; }
            }

            public long EndTime
            {
                get { return this._endTime; }
                set { this._endTime = value; }
            }

            public bool IsPause
            {
                get { return this._isPause; }
            }

            public long Length
            {
                get { return this._endTime - this._startTime; }
            }

            public TimeSpan Time
            {
                // Treats Length as a whole number of seconds.
                get { return new TimeSpan(0, 0, 0, (int)this.Length); }
            }

            public long RecordingTime
            {
                get { return this.IsPause ? 0 : this.Length; }
            }

            #endregion

            #region Construction

            public Interval(long start, long end, bool isPause)
            {
                this._startTime = start;
                this._endTime = end;
                this._isPause = isPause;
            }
            #endregion

            #region methods

            public bool IsInside(long time)
            {
                // Both kinds use a half-open range, with start inclusive and end exclusive.
                return this.IsPause ? time >= this._startTime && time < this._endTime : time >= this._startTime && time < this._endTime;
            }

            public void Debug()
            {
            }
            #endregion
        }

        #endregion

        #region Fastforward Events

        private class FastforwardTimes
        {
            public int When_msec { get; set; }
            public long Timestamp { get; set; }
            public long Seconds { get; set; }
        }

        #region Methods

        /// <summary>
        /// Appends one entry per log element that carries a FastForwardStart, and a null log is
        /// ignored. Nothing clears the list, so each call adds the entries again.
        /// </summary>
        public void InitializeFastforwards(Log log)
        {
            if (log == null)
            { return; }
            var logElements = log.LogElements.LogElementCol.ToList();
            foreach (var element in logElements)
            {
                if (element.LogItem.FastForwardStart != null)
                {
                    var ff = element.LogItem.FastForwardStart;
                    _fastforwards.Add(new FastforwardTimes{Timestamp = element.Timestamp, Seconds = ff.Seconds, When_msec = element.When_msec});    
                }
            }
        }

        #endregion

        /// <summary>
        /// Sums skip seconds for entries whose Timestamp is strictly before time: entries at 100 (5
        /// s) and 200 (3 s) give 5 for 200 and 8 for 201. An int argument selects the millisecond
        /// overload below instead.
        /// </summary>
        public long FastforwardSeconds(long time)
        {
            long seconds = 0;
            foreach (var ff in _fastforwards)
            {
                if (time > ff.Timestamp)
                {
                    seconds = seconds + ff.Seconds;
                }
            }
            return seconds;
        }

        public long FastforwardSeconds(int milliseconds)
        {
            long seconds = 0;
            foreach (var ff in _fastforwards)
            {
                // Same rule, tested against When_msec instead of Timestamp.
                if (milliseconds > ff.When_msec)
                {
                    seconds = seconds + ff.Seconds;
                }
            }
            return seconds;
        }

        public long AllFastforwardSeconds
        {
            get
            {
                long seconds = 0;
                foreach (var ff in _fastforwards)
                {
                    seconds = seconds + ff.Seconds;
                }
                return seconds;
            }
        }

        #endregion Fastforward Events
    }
}
