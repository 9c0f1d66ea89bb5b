/*
 * Keeps a tile view's tiles sized and placed through PipHelper. On each layout pass it compares
 * the tile view's maximized item, maximum tile width and actual width with the values cached from
 * the last pass, and calls PipHelper.AdjustTileSizesAndPosition only when one of them differs. A
 * tile state change calls PipHelper.AdjustFullscreenItemStretch instead. The constructor attaches
 * the handlers, Unloaded removes them, and Loaded adds them back only after an unload, so they are
 * never attached twice.
 */
namespace DramevanPlayer.Views
{
    using DramevanPlayer.Controls;
    using DramevanPlayer.Helpers;
    using Telerik.Windows;
    using System.Windows;
    using System.Windows.Controls;

    public partial class FourStackedPipTemplateView : UserControl
    {
        /// <summary>
        /// Values cached by the last adjusting layout pass; the null and NaN start values make the
        /// first pass always adjust.
        /// </summary>
        private object _maximizedItem;
        private double _maximumTileWidth = double.NaN;
        private double _actualTileWidth = double.NaN;

        public FourStackedPipTemplateView()
        {
            this.InitializeComponent();
            this.Loaded += new RoutedEventHandler(this.FourPipTemplateView_Loaded);
            this.Unloaded += new RoutedEventHandler(this.FourPipTemplateView_Unloaded);
            this.LayoutUpdated += this.FourPipTemplateView_LayoutUpdated;
            this.tileView.TileStateChanged += _TileStateChanged;
        }

        private void FourPipTemplateView_Unloaded(object sender, RoutedEventArgs e)
        {
            this.Unloaded -= this.FourPipTemplateView_Unloaded;
            this.LayoutUpdated -= this.FourPipTemplateView_LayoutUpdated;
            this.tileView.TileStateChanged -= _TileStateChanged;
            _handlersDetached = true;
        }

        /// <summary>
        /// Starts false because the constructor has already attached the handlers; only the
        /// Unloaded handler sets it.
        /// </summary>
        private bool _handlersDetached;

        private void FourPipTemplateView_Loaded(object sender, RoutedEventArgs e)
        {
            if (!_handlersDetached)
            {
                return;
            }
            _handlersDetached = false;
            this.Unloaded += this.FourPipTemplateView_Unloaded;
            this.LayoutUpdated += this.FourPipTemplateView_LayoutUpdated;
            this.tileView.TileStateChanged += _TileStateChanged;
        }

        /// <summary>
        /// Static, so one lock object is shared by every instance of this view.
        /// </summary>
        private static object _lock = new object();
        private void FourPipTemplateView_LayoutUpdated(object sender, System.EventArgs e)
        {
            // Returns early only when the maximized item is the same object and both widths equal
            // their cached, non-NaN values; while no tile is maximized the cached item stays null,
            // so every pass adjusts.
            if (this._maximizedItem != null &&
                ReferenceEquals(this.tileView.MaximizedItem, this._maximizedItem) &&
                !double.IsNaN(this._maximumTileWidth) && this.tileView.MaximumTileWidth.Equals(this._maximumTileWidth) &&
                !double.IsNaN(this._actualTileWidth) && this.tileView.ActualWidth.Equals(this._actualTileWidth))
            {
                return;
            }

            // The cache is updated before adjusting, so layout passes raised by the adjustment
            // return early as long as these three values stay the same.
            this._maximizedItem = this.tileView.MaximizedItem;
            this._maximumTileWidth = this.tileView.MaximumTileWidth;
            this._actualTileWidth = this.tileView.ActualWidth;

            lock (_lock)
            {
                PipHelper.AdjustTileSizesAndPosition(this.tileView, false, 0.28);
            }
        }

        private void _TileStateChanged(object sender, RadRoutedEventArgs e)
        {
            lock (_lock)
            {
                PipHelper.AdjustFullscreenItemStretch(this.tileView);
            }
        }
    }
}
