namespace DramevanPlayer.Model {
  /// <summary>
  /// Specifies possible compression types.
  /// </summary>
  public enum CompressionType {
    /// <summary>
    /// Represents a chest compression.
    /// </summary>
    Compression,

    /// <summary>
    /// Represents a marker used to indicate that the manikin was touched by instructor.
    /// </summary>
    Marker
  }
}
