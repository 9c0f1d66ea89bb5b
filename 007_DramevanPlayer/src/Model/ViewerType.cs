namespace DramevanPlayer.Model {
  /// <summary>
  /// Specifies the kind of viewer.
  /// </summary>
  public enum ViewerType {
    /// <summary>
    /// Represents the debrief viewer.
    /// </summary>
    Debrief = 0,

    /// <summary>
    /// Represents the plain viewer.
    /// </summary>
    Viewer
  }
}
