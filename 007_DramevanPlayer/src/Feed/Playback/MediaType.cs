// ReSharper disable once CheckNamespace
namespace DramevanPlayer.Feed.Playback
{
    /// <summary>The media type.</summary>
    public enum MediaType
    {
        /// <summary>The audio.</summary>
        Audio, 

        /// <summary>The video.</summary>
        Video, 
    }
}
