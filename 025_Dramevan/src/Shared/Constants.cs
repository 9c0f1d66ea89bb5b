namespace Dramevan.Shared
{
    public static class Constants
    {
        /// <summary>The folder of the recorded video files, in the site and in exported .ssx archives.</summary>
        public const string RECORDINGS_FOLDER = "Recordings";
    }
}
