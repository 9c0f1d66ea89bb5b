namespace DramevanPlayer.ViewModels.Interfaces
{
    using System;
    using System.Reactive;
    using System.Reactive.Linq;
    using System.Threading;
    using System.Windows.Controls;
    using global::DramevanPlayer.Model;
    using global::DramevanPlayer.ViewModels.Interfaces;
    using DramevanPlayer.Common;
    using DramevanPlayer.Feed;
    using DramevanPlayer.Helpers;
    using DramevanPlayer.Helpers.Extension;
    using Dramevan.UnifiedLog;
    using Helpers.Interface;

  /// <summary>
  /// A player that the sync manager keeps on the shared timeline.
  /// </summary>
  public interface ISyncViewModel
  {
    /// <summary>
    /// The media element that the sync manager controls.
    /// </summary>
    DramevanPlayer.MediaElement Media { get; }

    /// <summary>
    /// Signalled once the media source is ready to play.
    /// </summary>
    ManualResetEvent SourceIsReady { get; set; }

    /// <summary>
    /// Maximum timestamp reported by this view model, in milliseconds.
    /// </summary>
    long TimestampMax { get; }

    /// <summary>
    /// Minimum timestamp reported by this view model, in milliseconds.
    /// </summary>
    long TimestampMin { get; }

    /// <summary>
    /// Whether this view model is currently loading.
    /// </summary>
    bool IsLoading { get; }

    /// <summary>
    /// Starts playback at the given timeline position.
    /// </summary>
    void Start(long position);

    /// <summary>
    /// The kind of player, used to tell audio, video and monitor players apart.
    /// </summary>
    PlayerType Type { get; }
  }
}
