namespace DramevanPlayer.Feed.Playback
{
    /// <summary>All commands that can be sent for a playback media source.</summary>
    public enum PlaybackCommands : byte
    {
        /// <summary>The command is not recognized.</summary>
        Unknown = 0,

        /// <summary>There is a new index page to process.</summary>
        ReportIndexPage = 1,

        /// <summary>There is a new data page to process.</summary>
        ReportDataPage = 2,

        /// <summary>There are no more samples coming in for now.</summary>
        ReportEndOfStream = 3,

        /// <summary>There are no more samples coming in ever.</summary>
        ReportNoMoreData = 4
    }
}
