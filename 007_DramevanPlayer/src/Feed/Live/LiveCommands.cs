namespace DramevanPlayer.Feed.Live
{
    /// <summary>All commands that can be sent for a live stream media source.</summary>
    public enum LiveCommands : byte
    {
        /// <summary>The command is not recognized.</summary>
        Unknown = 0,

        /// <summary>The open media request has been completed.</summary>
        ReportOpenMediaCompleted = 1,

        /// <summary>There is a new video sample to process.</summary>
        ReportVideoSample = 2,

        /// <summary>There is a new audio sample to process.</summary>
        ReportAudioSample = 3,

        /// <summary>There is a script process.</summary>
        ReportScriptSample = 4,

        /// <summary>There is an error message.</summary>
        ReportErrorMessage = 5,

        /// <summary>Reset and replace the video source.</summary>
        ReportResetVideoSource = 6,

        /// <summary>We're doing to do nothing this time.</summary>
        ReportNoop = 0xFF
    }
}
