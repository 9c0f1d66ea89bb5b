/*
 * Tracks how far a secondary player's media position lags or leads a main player's, keeping a
 * rolling window of the last ten samples from which an averaged latency is drawn. StoreLatency
 * fills the window through ComputeLatency, HasAverageLatency reports when it is full,
 * AverageLatency reads it and ClearLatency empties it. Latency is a separate stored value that
 * SyncStatus shows beside the live one.
 */
namespace DramevanPlayer.Feed
{
    using System;
    using System.Collections.Generic;

    using DramevanPlayer.ViewModels.Interfaces;

    public class SlavePlayer
    {
        private const int MaxLatencyBufferSize = 10;
        private const int Modifier = 4;
        private long _latency;
        private string _type = "Unknown";
        /// <summary>
        /// Shared by all instances, so ElementNumber runs 1, 2, 3 in construction order.
        /// </summary>
        private static int _elementNumberCounter;
        private readonly Queue<long> _latencies = new Queue<long>();

        public ISyncViewModel PlayerView { get; set; }
        
        public TimeSpan Tolerance { get; set; }

        public int ElementNumber { get; set; }

        public bool IsActive { get; set; }

        public bool IsValid
        {
            get { return this.PlayerView != null && this.PlayerView.Media != null; }
        }

        public string Type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
            }
        }

        public SlavePlayer()
        {
            this.ElementNumber = ++_elementNumberCounter;

            this.IsActive = true;
        }

        public void Stop()
        {
            if (this.IsValid)
            {
                this.PlayerView.Media.Stop();
            }
        }

        /// <summary>
        /// Master ticks minus this player's ticks, so a positive value means this player is behind:
        /// master at 5.0 s and slave at 4.9 s give 1,000,000 ticks. Returns 0 when either side has
        /// no media.
        /// </summary>
        public long ComputeLatency(ISyncViewModel mainPlayer)
        {
            if (this.IsValid && mainPlayer != null && mainPlayer.Media != null)
            {
                var masterPosition = mainPlayer.Media.Position;
                return masterPosition.Ticks - PlayerView.Media.Position.Ticks;
            }

            return 0;
        }

        public void StoreLatency(ISyncViewModel mainPlayer)
        {
            // Drops the oldest samples so that the window never holds more than ten entries.
            while (_latencies.Count >= MaxLatencyBufferSize)
            {
                _latencies.Dequeue();
            }
            
            this._latencies.Enqueue(this.ComputeLatency(mainPlayer));
        }

        public void ClearLatency()
        {
            this._latencies.Clear();
        }

        public bool HasAverageLatency
        {
            get { return _latencies.Count == MaxLatencyBufferSize; }
        }

        public long AverageLatency
        {
            // Sum of the samples divided by their count and then by 4: ten samples summing 400
            // ticks give 400 / 10 / 4 = 10.
            get
            {
                var result = 0L;
                foreach (var element in _latencies)
                {
                    result += element;
                }

                //Because of the fact that the framerate of the master and slave slightly differ we sum them up here...
                return result / _latencies.Count / Modifier;
            }
        }

        public long Latency
        {
            get { return this._latency; }
            set { this._latency = value; }
        }

        public string SyncStatus(ISyncViewModel mainPlayer, bool computeLatencies)
        {
            // Renders ticks as TimeSpan text, and with computeLatencies the stored Latency follows
            // in parentheses.
            if (computeLatencies)
            {
                return string.Format("{0}({1})", new TimeSpan(this.ComputeLatency(mainPlayer)), new TimeSpan(this.Latency));
            }

            return string.Format("{0}", new TimeSpan(this.ComputeLatency(mainPlayer)));
        }
    }
}
