/*
 * Byte codes naming playback-feed reports, with zero reserved for unknown.
 */
namespace DramevanPlayer.Feed.Playback
{
	public enum PlaybackCommands : byte
	{
		Unknown = 0,
		ReportIndexPage = 1,
		ReportDataPage = 2,
		ReportEndOfStream = 3,
		ReportNoMoreData = 4,
	}
}
