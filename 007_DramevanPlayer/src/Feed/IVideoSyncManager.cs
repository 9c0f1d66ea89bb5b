namespace DramevanPlayer.Feed
{
    using System;
    using System.ComponentModel.Composition;
    using System.Reactive.Concurrency;
    using System.Reactive.Linq;
    using System.Windows.Threading;

    using DramevanPlayer.Utilities;
    using DramevanPlayer.ViewModels.Interfaces;

    /// <summary>The IVideoSyncManager interface.</summary>
    public interface IVideoSyncManager
    {
        /// <summary>
        /// The mapper that converts between timeline time and each video's own time, accounting for
        /// pauses and fast-forwarding.
        /// </summary>
        VideoMapper Mapper { get; set; }

        /// <summary>Gets whether the syncing is playing.</summary>
        bool IsPlaying { get; }

        /// <summary>Gets whether the syncing is busy.</summary>
        bool IsBusy { get; }

        /// <summary>Gets whether the syncing has been started.</summary>
        bool IsStarted { get; }

        #region Methods

        /// <summary>Starts playing.</summary>
        void Start();

        /// <summary>Plays the media.</summary>
        void Play();

        /// <summary>Pauses the playback.</summary>
        /// <param name="callback">The callback action.</param>
        void Pause(Action callback = null);

        /// <summary>Stops the playback.</summary>
        /// <param name="callback">The callback action.</param>
        void Stop(Action callback = null);

        /// <summary>Seek to a position within the media playback.</summary>
        /// <param name="position">The position to seek to.</param>
        /// <param name="pauseAfterSeek">Whether to pause after seeking.</param>
        void Seek(long position, bool pauseAfterSeek);

        /// <summary>Registers a player to be synced to.</summary>
        /// <param name="element">The player.</param>
        /// <param name="tolerance">The sync tolerance for the player.</param>
        void AddPlayer(ISyncViewModel element, TimeSpan tolerance);
        #endregion Methods

        /// <summary>
        /// Raised when the shared playback position changes, so listeners can follow the timeline.
        /// </summary>
        event EventHandler<MediaPositionArgs> OnMediaPositionChangedEvent;

        /// <summary>
        /// Returns a text label for the kind of the given synced player.
        /// </summary>
        string PlayerType(ISyncViewModel syncPlayer);

        /// <summary>
        /// Returns a text description of how the given player is currently syncing.
        /// </summary>
        string SyncStatus(ISyncViewModel syncPlayer);

        /// <summary>
        /// Informs the sync manager that a mediaElement is ready to be played
        /// </summary>
        /// <param name="element">The mediaElement that is ready</param>
        void MediaReady(ISyncViewModel element);

        /// <summary>
        /// Unloads and resets the sync manager
        /// </summary>
        void Reset();
    }
}
