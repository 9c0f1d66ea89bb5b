/*
 * Asynchronously requests numbered pages of a file into an HTTP response streamer.
 */
using System;

namespace Dramevan.Web.Feed.Playback
{
	public interface IPlaybackSource
	{
		IAsyncResult RequestPages(HttpResponseStreamer streamer, string file, int[] pageNumbers, int size, int session, string ssxPath);
	}
}
