namespace DramevanPlayer.ViewModels.Interfaces
{
    using System;
    using DramevanPlayer.Common;
    using DramevanPlayer.Helpers;
    using DramevanPlayer.Helpers.Extension;
    using DramevanPlayer.Model;
    using DramevanPlayer.Views;
    using Dramevan.UnifiedLog;
    using Helpers.Interface;
    using global::DramevanPlayer.Test;

  /// <summary>The PlayerViewModel interface.</summary>
  public interface IPlayerViewModel
  {
    /// <summary>Gets the media player itself.</summary>
    DramevanPlayer.MediaElement Media { get; }

    /// <summary>Sets the default vstretch for the markermap.</summary>
    /// <param name="stretch">The default stretch.</param>
    void SetDefaultVideoStretch(System.Windows.Media.Stretch stretch);

    /// <summary>
    /// Enables/Disables the vstretch button.
    /// </summary>
    bool StretchIsAdjustable { get; set; }

    /// <summary>Toggles the video stretch.</summary>
    void ToggleStretch();

    /// <summary>
    /// Raised once the player has loaded.
    /// </summary>
    event EventHandler OnPlayerLoaded;
    /// <summary>
    /// Raised when the player is being detached from the UI.
    /// </summary>
    event EventHandler OnPlayerDecoupling;

    /// <summary>Gets the type of the view model.</summary>
    PlayerType Type { get; }

    /// <summary>
    /// Whether the view keeps its aspect ratio when it is resized.
    /// </summary>
    bool KeepViewAspect { get; set;  }

    /// <summary>
    /// Called with the view once it has loaded.
    /// </summary>
    void CustomOnViewLoaded(object view);
    
    /// <summary>
    /// The most recent live frame as an image.
    /// </summary>
    System.Windows.Media.Imaging.BitmapImage LiveImage { get; }

    /// <summary>
    /// Detaches the player from its UI.
    /// </summary>
    void DecoupleFromUI();

    /// <summary>
    /// Whether the player is connected to its feed.
    /// </summary>
    bool IsConnected { get; }
  }
}
