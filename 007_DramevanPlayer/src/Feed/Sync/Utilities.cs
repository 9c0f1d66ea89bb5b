/*
 * Small numeric helpers for the sync code. Average keeps a running mean of all values since the
 * last Clear. MovingAverage keeps only the last Max values and derives its figure from the oldest
 * and newest of them. Helpers records the current time as a UTC file time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dramevan.Logger;

namespace DramevanPlayer.Feed.Sync
{
    public class Average
    {
        /// <summary>
        /// Running mean without storing values: the new average is (n-1)/n of the old plus 1/n of
        /// the new value. For example, 10 then 20 gives 10, then 0.5*10 + 0.5*20 = 15.
        /// </summary>
        public long Compute(long value)
        {
            _counter++;
            if (_counter == 1)
            {
                _average = value;
            }
            else
            {
                // _counter is a double, so these divisions are floating point rather than integer.
                double k = (_counter - 1) / _counter;
                double m = 1 / _counter;

                _average = k * _average + m * value;
            }
            return this.Avg;
        }

        public long Avg
        {
            // The stored double is truncated toward zero when read.
            get { return (long)_average; }
        }

        public long Counter
        {
            get { return (long)_counter; }
        }

        /// <summary>
        /// Clear for new either new lag. or for new measurement.
        /// </summary>
        public void Clear()
        {
            _average = 0;
            _counter = 0;
        }

        double _average;
        double _counter;
    }

    public class MovingAverage
    {
        Queue<long> _queue = new Queue<long>();

        public MovingAverage(long max)
        {
            Max = max;
        }

        public long Max { get; set; }

        public int Count
        {
            get { return _queue.Count; }
        }

        public long Compute(long value)
        {
            _queue.Enqueue(value);
            // Once more than Max values are held, the oldest is dropped, so the queue holds at
            // most Max values.
            if (_queue.Count > Max)
            {
                _queue.Dequeue();
            }
            return this.Avg;
        }

        public long Avg
        {
            get
            {
                if (_queue.Count == 0)
                {
                    return 0;
                }
                // The result is the newest value minus the oldest, divided by how many are held,
                // using integer division. For example, 100, 200, 300 gives (300 - 100) / 3 = 66.
                return (_queue.Last() - _queue.First()) / _queue.Count;
            }
        }
    }

    public class Helpers
    {
        long _firstTimeStamp;

        public long Now { get; set; }

        public long DeltaTime { get; set; }

        public Helpers()
        {
            // The local time converted to UTC, in file-time ticks.
            this.Now = DateTime.Now.ToFileTimeUtc();
            if (_firstTimeStamp == 0)
            {
                _firstTimeStamp = this.Now;
                this.DeltaTime = 0;
            }
            else
            {
                this.DeltaTime = this.Now - _firstTimeStamp;
            }
        }

        public void WriteDebug(List<View> views)
        {
        }
    }
}
