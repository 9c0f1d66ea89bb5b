/*
 * Event data carrying a single media time as a public field.
 */
using System;

namespace DramevanPlayer.Feed
{
    public class MediaPositionArgs : EventArgs
    {
        public long Time;
    }
}
