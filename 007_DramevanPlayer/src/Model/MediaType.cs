namespace DramevanPlayer.Model {
  /// <summary>
  /// Specifies possible media types.
  /// </summary>
  public enum MediaType {
    /// <summary>
    /// Represents a videa file.
    /// </summary>
    Video = 0,

    /// <summary>
    /// Represents an audio file.
    /// </summary>
    Audio
  }
}
