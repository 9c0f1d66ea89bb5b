/*
 * Plain data holder pairing media source attributes, keyed by MediaSourceAttributesKeys, with the
 * available stream descriptions.
 */
using System.Collections.Generic;

namespace DramevanPlayer.Feed.Live
{
    public class cmdReportOpenMediaCompleted
    {
        public IDictionary<MediaSourceAttributesKeys, string> mediaStreamAttributes { get; set; }
        public IEnumerable<_MediaStreamDescription> availableMediaStreams { get; set; }
    }
}
