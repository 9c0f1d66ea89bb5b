namespace Dramevan.Web.Feed
{
	/// <summary>
	/// Implementing classes will provide some source of Stream
	/// </summary>
	public interface IStreamSource
	{
		/// <summary>
		/// The streamer receives the output, so Close should be called to end the feed it writes
		/// to.
		/// </summary>
		void Connect(string source, HttpResponseStreamer streamer);
		void Close();
	}
}
