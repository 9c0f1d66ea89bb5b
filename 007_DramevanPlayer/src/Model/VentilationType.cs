namespace DramevanPlayer.Model {
  /// <summary>
  /// Specifies possible ventilation types.
  /// </summary>
  public enum VentilationType {
    /// <summary>
    /// Represents a ventilation.
    /// </summary>
    Ventilation,

    /// <summary>
    /// Represents a marker.
    /// </summary>
    Marker
  }
}
