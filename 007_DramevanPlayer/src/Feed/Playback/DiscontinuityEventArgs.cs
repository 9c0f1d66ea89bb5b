/*
 * Event data for a break in the timeline, holding the time at which it happens;
 * HttpMediaStreamSource converts that time before raising its own event.
 */
using System;

namespace DramevanPlayer.Feed.Playback
{
    public class DiscontinuityEventArgs : EventArgs
    {
        long _time;

        public DiscontinuityEventArgs(long time)
        {
            _time = time;
        }

        public long Time
        {
            get
            {
                return _time;
            }
            set
            {
                _time = value;
            }
        }
    }
}
