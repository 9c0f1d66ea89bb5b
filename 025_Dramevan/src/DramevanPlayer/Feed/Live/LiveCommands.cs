/*
 * Byte codes naming live-feed reports; zero means unknown, and 255 is a no-op report.
 */
namespace DramevanPlayer.Feed.Live
{
	public enum LiveCommands : byte
	{
		Unknown = 0,
		ReportOpenMediaCompleted = 1,
		ReportVideoSample = 2,
		ReportAudioSample = 3,
		ReportScriptSample = 4,
		ReportErrorMessage = 5,
		ReportResetVideoSource = 6,
		ReportNoop = 255,
	}
}
