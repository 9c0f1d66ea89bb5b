namespace DramevanPlayer.Model {
  /// <summary>
  /// Specifies how much of the event log is shown.
  /// </summary>
  public enum LogFilterLevel {
    /// <summary>
    /// Shows the basic events.
    /// </summary>
    Basic = 0,

    /// <summary>
    /// Shows all events in detail.
    /// </summary>
    Detailed,

    /// <summary>
    /// Shows the original event log.
    /// </summary>
    Original
  }
}
