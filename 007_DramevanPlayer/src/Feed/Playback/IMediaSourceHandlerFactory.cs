namespace DramevanPlayer.Feed.Playback
{
    using System;
    using DramevanPlayer.Feed.Playback.Mp4;
    using DramevanPlayer.Feed.Playback.Wmv;
    using DramevanPlayer.Helpers;
    using DramevanPlayer.Helpers.Data;
    using DramevanPlayer.Helpers.Enum;

    using Dramevan.Storage;

    /// <summary>The MediaSourceHandler interface.</summary>
    public interface IMediaSourceHandlerFactory
    {
        /// <summary>
        /// Creates a media source handler.
        /// </summary>
        /// <param name="primary">
        /// The primary.
        /// </param>
        /// <param name="secondary">
        /// The secondary.
        /// </param>
        /// <param name="privateData">
        /// The private data.
        /// </param>
        /// <returns>
        /// The media source handler.
        /// </returns>
        IMediaSourceHandler Create(Guid primary, Guid secondary, byte[] privateData);
    }
}
