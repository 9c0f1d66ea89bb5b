// ReSharper disable once CheckNamespace

namespace DramevanPlayer.Messages
{
    /// <summary>
    /// Represents an enumeration with all possible playback commands.
    /// </summary>
    public enum PlayerCommand
    {
        /// <summary>
        /// Represents a Play command
        /// </summary>
        Play = 0, 

        /// <summary>
        /// Represents a Stop command
        /// </summary>
        Stop = 1, 

        /// <summary>
        /// Represents a Pause command
        /// </summary>
        Pause = 2, 

        /// <summary>
        /// Represents a Seek command
        /// </summary>
        Seek = 3, 
    }
}
