namespace DramevanPlayer.Model {
  /// <summary>
  /// Helper for working with camera streaming state.
  /// </summary>
  public enum CameraStates {
    /// <summary>
    /// Video streaming is stopped.
    /// </summary>
    Ready = 0,

    /// <summary>
    /// Viedo streaming is in progress.
    /// </summary>
    Recording,

    /// <summary>
    /// Video streaming is in pause state.
    /// </summary>
    Paused,

    Stopped
  }
}
