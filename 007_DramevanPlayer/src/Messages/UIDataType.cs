// ReSharper disable once CheckNamespace

namespace DramevanPlayer.Messages
{
    /// <summary>
    /// Represents an enumeration with all viewer types.
    /// </summary>
    public enum UIDataType
    {
        /// <summary>
        /// Event log
        /// </summary>
        EventLog = 0, 

        /// <summary>
        /// Represents the debrief viewer.
        /// </summary>
        DebriefViewer = 1
    }
}
