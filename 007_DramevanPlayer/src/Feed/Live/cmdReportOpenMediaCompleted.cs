/*
 * Carries an open-media report: source-level attributes and the available stream descriptions,
 * both as settable properties.
 */
using System;
using System.Windows.Media;
using System.Collections.Generic;
using Dramevan.Utilities;

namespace DramevanPlayer.Feed.Live
{
    public class cmdReportOpenMediaCompleted
    {
        public IDictionary<MediaSourceAttributesKeys, String> mediaStreamAttributes { get; set; }
        public IEnumerable<_MediaStreamDescription> availableMediaStreams { get; set; }
    }
}
