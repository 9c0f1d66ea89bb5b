// ReSharper disable once CheckNamespace
namespace DramevanPlayer.Model
{
    /// <summary>Specifies the different possible player types.</summary>
    public enum PlayerType
    {
        /// <summary>Represents an audio player.</summary>
        Audio,

        /// <summary>Represents a video player.</summary>
        Video,

        /// <summary>Represents a patient monitor player.</summary>
        PatientMonitor,

        DebriefPlayer
    }
}
