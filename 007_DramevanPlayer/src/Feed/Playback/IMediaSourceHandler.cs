using System.Windows.Media;
namespace DramevanPlayer.Feed.Playback
{
    using System;
    using System.Collections.Generic;
    using System.Reactive.Concurrency;
    using System.Reactive.Linq;
    using System.Reactive.Subjects;

    using DramevanPlayer.Helpers;
    using DramevanPlayer.Helpers.Data;

    using Dramevan.Storage;

    /// <summary>The MediaSourceHandler interface.</summary>
    public interface IMediaSourceHandler
    {
        /// <summary>Gets the media stream descriptions to describe both the video and audio.</summary>
        List<MediaStreamDescription> MediaStreamDescriptions { get; }

        /// <summary>Gets the media stream attributes to describe both the video and audio.</summary>
        Dictionary<MediaSourceAttributesKeys, string> MediaStreamAttributes { get; }

        /// <summary>Gets the media stream type.</summary>
        MediaStreamType Type { get; }

        /// <summary>Asynchronously retrieves the next sample for playback.</summary>
        /// <param name="sample">The sample.</param>
        /// <param name="frameData">The frame data.</param>
        /// <param name="privateData">The private data.</param>
        /// <param name="isFirst">Indicates whether this is the first sample.</param>
        /// <returns>The media stream samples to playback.</returns>
        MediaStreamSample Sample(Sample sample, byte[] frameData, byte[] privateData, bool isFirst);
    }
}
