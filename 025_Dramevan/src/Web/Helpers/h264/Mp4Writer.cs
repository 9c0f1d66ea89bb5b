using System;
using System.Web;

namespace Dramevan.Web.Helpers.h264
{
    /// <summary>
    /// The export of a session's recorded video and audio as one QuickTime (.mov) file. The muxer (fed by
    /// h264.DramevanReader) is not written in this build: Write refuses, and the export page reports the error.
    /// </summary>
    public class Mp4Writer
    {
        public enum VideoOutputFormat { MOV }

        public void Write(string[] videoPaths, string[] audioPaths, VideoOutputFormat format)
        {
            throw new NotSupportedException("Export as .mov is not available in this build.");
        }

        public void Download(HttpResponseBase response)
        {
            throw new NotSupportedException("Export as .mov is not available in this build.");
        }
    }
}
