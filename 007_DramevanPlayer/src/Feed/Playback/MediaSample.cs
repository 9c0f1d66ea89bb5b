/*
 * Holds one stored sample together with its frame bytes and a flag marking the first frame of a
 * stream, which VideoH264 uses to put the stream's private data in front.
 */
using Dramevan.Storage;

namespace DramevanPlayer.Feed.Playback
{
    // A class representing the contents of a sample queue
    public class MediaSample
    {
        public MediaSample(Dramevan.Storage.Sample sample, byte[] frameData, bool isFirst)
        {
            this.Sample = sample;
            this.FrameData = frameData;
            this.IsFirst = isFirst;
            // Every new instance starts ready. FrameData and IsReady stay settable afterwards,
            // while Sample and IsFirst do not.
            this.IsReady = true;
        }

        public Dramevan.Storage.Sample Sample
        {
            get;
            private set;
        }

        public byte[] FrameData
        {
            get;
            set;
        }

        public bool IsFirst
        {
            get;
            private set;
        }

        public bool IsReady
        {
            get;
            set;
        }
    }
}
