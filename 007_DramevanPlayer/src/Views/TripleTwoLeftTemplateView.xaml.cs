/*
 * Aligns the tiles of a tile view vertically. When the maximized item or either width has changed
 * since the last layout pass, the topmost minimized tile is aligned to the bottom and the rest to
 * the top. On tile state changes the maximized tile is centred. Resizing this view sets the
 * minimized column width to about a third of its width. Handlers are attached in the constructor,
 * removed on Unloaded, and re-attached by Loaded only after an unload.
 */
namespace DramevanPlayer.Views
{
    using DramevanPlayer.Controls;
    using Telerik.Windows;
    using Telerik.Windows.Controls;
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;

    public partial class TripleTwoLeftTemplateView : UserControl
    {
        public TripleTwoLeftTemplateView()
        {
            this.InitializeComponent();
            this.Loaded += _Loaded;
            this.Unloaded += _Unloaded;
            this.SizeChanged += _SizeChanged;
            this.tileview.TilesStateChanged += this.tileView_TilesStateChanged;
            this.LayoutUpdated += TripleTwoRightTemplateView_LayoutUpdated;
        }

        private void _Unloaded(object sender, RoutedEventArgs e)
        {
            this.Unloaded -= _Unloaded;
            this.SizeChanged -= _SizeChanged;
            this.tileview.TilesStateChanged -= this.tileView_TilesStateChanged;
            this.LayoutUpdated -= TripleTwoRightTemplateView_LayoutUpdated;
            _handlersDetached = true;
        }

        /// <summary>
        /// Starts false because the constructor has already attached the handlers; only Unloaded
        /// sets it.
        /// </summary>
        private bool _handlersDetached;

        private void _Loaded(object sender, RoutedEventArgs e)
        {
            if (!_handlersDetached)
            {
                return;
            }
            _handlersDetached = false;
            this.Unloaded += _Unloaded;
            this.SizeChanged += _SizeChanged;
            this.tileview.TilesStateChanged += this.tileView_TilesStateChanged;
            this.LayoutUpdated += TripleTwoRightTemplateView_LayoutUpdated;
        }

        /// <summary>
        /// Cache from the last aligning pass; the NaN and null start values make the first pass
        /// always align.
        /// </summary>
        private double _maximumTileWidth = double.NaN;
        private double _actualTileWidth = double.NaN;
        private object _maximizedItem;

        /// <summary>
        /// Static, so shared by every instance of this class.
        /// </summary>
        private static object _lock = new object();
        private void TripleTwoRightTemplateView_LayoutUpdated(object sender, System.EventArgs e)
        {
            // Returns early only when the maximized item is the same object and both widths match
            // the cache; with no tile maximized the cached item is null, so every pass aligns
            // again.
            if (this._maximizedItem != null &&
                ReferenceEquals(this.tileview.MaximizedItem, this._maximizedItem) &&
                !double.IsNaN(this._maximumTileWidth) && this.tileview.MaximumTileWidth.Equals(this._maximumTileWidth) &&
                !double.IsNaN(this._actualTileWidth) && this.tileview.ActualWidth.Equals(this._actualTileWidth))
            {
                return;
            }

            // Stored before aligning so that layout passes caused by the alignment return early
            // while these values are unchanged.
            this._maximizedItem = this.tileview.MaximizedItem;
            this._maximumTileWidth = this.tileview.MaximumTileWidth;
            this._actualTileWidth = this.tileview.ActualWidth;

            lock (_lock)
            {
                bool first = false;

                // Minimized tiles are ordered top to bottom by the Y from TryGetUIPosition; with
                // tiles at Y 0 and 300, the first is set to Bottom and the second to Top. Each
                // item must be a CustomTileViewItem or the cast throws.
                foreach (var item in this.tileview.Items.Cast<object>().Where(x => ((CustomTileViewItem)x).TileState == TileViewItemState.Minimized).OrderBy(x => ((CustomTileViewItem)x).TryGetUIPosition().Y).ToList())
                {
                    if (!first)
                    {
                        ((CustomTileViewItem)item).VerticalAlignment = VerticalAlignment.Bottom;
                        first = true;
                    }
                    else
                    {
                        ((CustomTileViewItem)item).VerticalAlignment = VerticalAlignment.Top;
                    }
                }
                first = false;
            }
        }

        /// <summary>
        /// Only the maximized tile is touched here; the minimized tiles get their alignment in the
        /// layout handler.
        /// </summary>
        private void tileView_TilesStateChanged(object sender, RadRoutedEventArgs e)
        {
            lock (_lock)
            {
                if (this.tileview.MaximizedItem != null)
                {
                    ((CustomTileViewItem)this.tileview.MaximizedItem).VerticalAlignment = VerticalAlignment.Center;
                }
            }
        }

        private void _SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // 0.335 of this view's width; a 1500 px view gives a 502.5 px column.
            this.tileview.MinimizedColumnWidth = new GridLength(this.ActualWidth * 0.335, GridUnitType.Pixel);
        }
    }
}
