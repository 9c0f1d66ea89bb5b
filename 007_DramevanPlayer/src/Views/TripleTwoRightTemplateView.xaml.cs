/*
 * Aligns the tiles of a tile view vertically. On layout passes where the maximized item or either
 * width has changed, the topmost minimized tile is aligned to the bottom and the others to the
 * top. On tile state changes the maximized tile is centred. A resize sets the minimized column to
 * about a third of this view's width. The constructor attaches the handlers, Unloaded removes
 * them, and Loaded re-attaches them only after an unload.
 */
namespace DramevanPlayer.Views
{
    using DramevanPlayer.Controls;
    using Telerik.Windows;
    using Telerik.Windows.Controls;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;

    public partial class TripleTwoRightTemplateView : UserControl
    {
        public TripleTwoRightTemplateView()
        {
            this.InitializeComponent();
            this.Loaded += _Loaded;
            this.Unloaded += _Unloaded;
            this.SizeChanged += _SizeChanged;
            this.tileView.TilesStateChanged += this.tileView_TilesStateChanged;
            this.LayoutUpdated += TripleTwoRightTemplateView_LayoutUpdated;
        }

        private void _Unloaded(object sender, RoutedEventArgs e)
        {
            this.Unloaded -= _Unloaded;
            this.SizeChanged -= _SizeChanged;
            this.tileView.TilesStateChanged -= this.tileView_TilesStateChanged;
            this.LayoutUpdated -= TripleTwoRightTemplateView_LayoutUpdated;
            _handlersDetached = true;
        }

        /// <summary>
        /// False at first because the constructor has already attached the handlers; only the
        /// Unloaded handler sets it.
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
            this.tileView.TilesStateChanged += this.tileView_TilesStateChanged;
            this.LayoutUpdated += TripleTwoRightTemplateView_LayoutUpdated;
        }

        /// <summary>
        /// Cache of the last aligning pass; because of the NaN and null start values, the first
        /// layout pass always aligns.
        /// </summary>
        private double _maximumTileWidth = double.NaN;
        private double _actualTileWidth = double.NaN;
        private object _maximizedItem;

        /// <summary>
        /// Static, so one lock serves every instance of this view.
        /// </summary>
        private static object _lock = new object();
        private void TripleTwoRightTemplateView_LayoutUpdated(object sender, System.EventArgs e)
        {
            // Skips the work only when the same maximized object and both unchanged, non-NaN
            // widths are seen; while nothing is maximized the cache holds null, so each pass
            // realigns.
            if (this._maximizedItem != null &&
                ReferenceEquals(this.tileView.MaximizedItem, this._maximizedItem) &&
                !double.IsNaN(this._maximumTileWidth) && this.tileView.MaximumTileWidth.Equals(this._maximumTileWidth) &&
                !double.IsNaN(this._actualTileWidth) && this.tileView.ActualWidth.Equals(this._actualTileWidth))
            {
                return;
            }

            // Updated before aligning, so passes raised by the alignment itself return early if
            // the three values do not change.
            this._maximizedItem = this.tileView.MaximizedItem;
            this._maximumTileWidth = this.tileView.MaximumTileWidth;
            this._actualTileWidth = this.tileView.ActualWidth;

            lock (_lock)
            {
                bool first = false;

                // Minimized tiles are sorted by the Y from TryGetUIPosition and copied to a list;
                // with three tiles at Y 0, 250 and 500, the tile at 0 gets Bottom and the others
                // Top. A non-CustomTileViewItem item makes the cast throw.
                foreach (var item in this.tileView.Items.Cast<object>().Where(x => ((CustomTileViewItem)x).TileState == TileViewItemState.Minimized).OrderBy(x => ((CustomTileViewItem)x).TryGetUIPosition().Y).ToList())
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
        /// Centres only the maximized tile, if any; the minimized tiles are aligned in the layout
        /// handler.
        /// </summary>
        private void tileView_TilesStateChanged(object sender, RadRoutedEventArgs e)
        {
            lock (_lock)
            {
                if (this.tileView.MaximizedItem != null)
                {
                    ((CustomTileViewItem)this.tileView.MaximizedItem).VerticalAlignment = VerticalAlignment.Center;
                }
            }
        }

        private void _SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Set to 0.335 of this view's width on each resize; a 1000 px view gives a 335 px
            // column.
            this.tileView.MinimizedColumnWidth = new GridLength(this.ActualWidth * 0.335, GridUnitType.Pixel);
        }
    }
}
