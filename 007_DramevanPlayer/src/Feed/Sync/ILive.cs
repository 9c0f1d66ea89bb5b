namespace DramevanPlayer.Feed.Sync
{
    using DramevanPlayer.ViewModels;

    /// <summary>The live player interface.</summary>
    public interface ILive
    {
        /// <summary>Initializes the player.</summary>
        /// <param name="numberOfMediaElements">The number of media elements to manage.</param>
        void Initialize(int numberOfMediaElements);

        /// <summary>Starts playback.</summary>
        void Start();

        /// <summary>Stops playback.</summary>
        void Stop();

        /// <summary>Gets whether the contract is enabled.</summary>
        bool IsEnabled { get; }

        /// <summary>Registers a view model so its audio/video is started, stopped and synced with the other view models.</summary>
        /// <param name="viewModel">The view model to register.</param>
        void AddPlayer(PlayerViewModel viewModel, string name);

        /// <summary>Unregisters a view model so its audio/video is no longer managed.</summary>
        /// <param name="viewModel">The view model to unregister.</param>
        void RemovePlayer(PlayerViewModel viewModel);

        /// <summary>Resets the playback.</summary>
        void Reset();
    }
}
