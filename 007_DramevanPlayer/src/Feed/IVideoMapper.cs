namespace DramevanPlayer.Feed
{
    using DramevanPlayer.ViewModels.Interfaces;

    /// <summary>
    /// All components of DRAMEVAN use a mapper to calculate, based on the playing modus and the time the user has spent pausing or fastforwarding, the proper time to show in the timeline.
    /// This represents a timeline that starts at 0 and ends at the end of the video. The video can lose part of this timeline if the user pauses the video.
    /// The encoder always pauses when this happens. The user can also fastforward, which means the video engine shifts the video forward on the video timeline (frames are skipped) but not on the timeline timeline.
    /// The endresult is always a timestamp that is the right timestamp for that video. 
    /// </summary>
    public interface IVideoMapper
    {
        /// <summary>
        /// Normalizes the given timestamp to the timestamp required for that timeframe.
        /// </summary>
        /// <param name="timelineTime">
        /// The timestamp to be mapped.
        /// </param>
        /// <param name="modifier">
        /// The modifier to be used to determine the timestamp to be shown.
        /// </param>
        /// <returns>
        /// The mapped timestamp 
        /// </returns>
        long MapTimeExcludePauses(long timelineTime, long modifier);

        /// <summary>
        /// Maps the timestamp to the position in the total stream (since and not including fastforwarding).
        /// </summary>
        /// <param name="time">
        /// The time.
        /// </param>
        /// <returns>
        /// The mapped time.
        /// </returns>
        long MapTimeIncludePauses(long time);

        /// <summary>
        /// Fastforwards the specified seconds.
        /// </summary>
        /// <param name="time">
        /// The time to fastforward.
        /// </param>
        /// <returns>
        /// The new shifted playback position
        /// </returns>
        long FastforwardSeconds(long time);
    }
}
