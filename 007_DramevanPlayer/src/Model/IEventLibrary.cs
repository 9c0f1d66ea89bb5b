namespace DramevanPlayer.Model {
  using System.Collections.Generic;

  using Zalrevel.ScenarioFileLib;

  /// <summary>
  /// Provides the events and drugs that can be added to the event log.
  /// </summary>
  public interface IEventLibrary {
    /// <summary>
    /// Gets the list of events.
    /// </summary>
    List<AnyViewItemType> EventsList { get; }

    /// <summary>
    /// Gets the list of drugs.
    /// </summary>
    List<AnyViewItemType> DrugsList { get; }
  }
}
