/*
 * Aligns the tiles of a tile view horizontally. When the maximized item or either width has
 * changed since the last layout pass, the leftmost minimized tile is aligned right and the others
 * left. Whenever the tile states change, the maximized tile is centred. A resize of the tile view
 * sets the minimized row height from this view's height.
 */
namespace DramevanPlayer.Views
{
    using DramevanPlayer.Controls;
    using Telerik.Windows;
    using Telerik.Windows.Controls;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;

    public partial class ThreeOneTopTemplateView : UserControl
    {
        /// <summary>
        /// Values cached by the last aligning pass; the NaN and null start values make the first
        /// layout pass always align.
        /// </summary>
        private double _maximumTileWidth = double.NaN;
        private double _actualTileWidth = double.NaN;
        private object _maximizedItem;

        /// <summary>
        /// Wires the handlers; the Unloaded handler below detaches them again, including itself, and
        /// the Loaded handler attaches them once more when the view is loaded again.
        /// </summary>
        public ThreeOneTopTemplateView()
        {
            this.InitializeComponent();
            this.Loaded += ThreeStackOneTopTemplateView_Loaded;
            this.Unloaded += ThreeStackOneTopTemplateView_Unloaded;
            this.tileView.SizeChanged += this.tileView_SizeChanged;
            this.LayoutUpdated += this.ThreeOneTopTemplateView_LayoutUpdated;
            this.tileView.TilesStateChanged += this.tileView_TilesStateChanged;
        }

        private void ThreeStackOneTopTemplateView_Unloaded(object sender, RoutedEventArgs e)
        {
            this.Unloaded -= ThreeStackOneTopTemplateView_Unloaded;
            this.tileView.SizeChanged -= this.tileView_SizeChanged;
            this.LayoutUpdated -= this.ThreeOneTopTemplateView_LayoutUpdated;
            this.tileView.TilesStateChanged -= this.tileView_TilesStateChanged;
            _handlersDetached = true;
        }

        /// <summary>
        /// Starts false because the constructor has already attached the handlers; only Unloaded
        /// sets it, and that tells Loaded to re-attach them.
        /// </summary>
        private bool _handlersDetached;

        private void ThreeStackOneTopTemplateView_Loaded(object sender, RoutedEventArgs e)
        {
            if (!_handlersDetached)
            {
                return;
            }
            _handlersDetached = false;
            this.Unloaded += ThreeStackOneTopTemplateView_Unloaded;
            this.tileView.SizeChanged += this.tileView_SizeChanged;
            this.LayoutUpdated += this.ThreeOneTopTemplateView_LayoutUpdated;
            this.tileView.TilesStateChanged += this.tileView_TilesStateChanged;
        }

        private void SetMinimizedColumnWidth()
        {
        }

        /// <summary>
        /// Static, so every instance of this view shares one lock.
        /// </summary>
        private static object _lock = new object();
        private void ThreeOneTopTemplateView_LayoutUpdated(object sender, System.EventArgs e)
        {
            // Returns early only when all three values equal their non-NaN cached values; while
            // nothing is maximized the cached item is null, so alignment runs on every pass.
            if (this._maximizedItem != null &&
                ReferenceEquals(this.tileView.MaximizedItem, this._maximizedItem) &&
                !double.IsNaN(this._maximumTileWidth) && this.tileView.MaximumTileWidth.Equals(this._maximumTileWidth) &&
                !double.IsNaN(this._actualTileWidth) && this.tileView.ActualWidth.Equals(this._actualTileWidth))
            {
                return;
            }

            // Recorded before aligning, so later passes caused by the alignment return early if
            // these values stay the same.
            this._maximizedItem = this.tileView.MaximizedItem;
            this._maximumTileWidth = this.tileView.MaximumTileWidth;
            this._actualTileWidth = this.tileView.ActualWidth;

            lock (_lock)
            {
                bool first = false;

                // Takes only minimized tiles, orders them left to right by the X from
                // TryGetUIPosition, and copies them to a list before changing them; for tiles at X
                // 0, 400 and 800, the one at 0 is aligned right and the other two left.
                foreach (var item in this.tileView.Items.Cast<object>().Where(x => ((CustomTileViewItem)x).TileState == TileViewItemState.Minimized).OrderBy(x => ((CustomTileViewItem)x).TryGetUIPosition().X).ToList())
                {
                    if (!first)
                    {
                        ((CustomTileViewItem)item).HorizontalAlignment = HorizontalAlignment.Right;
                        first = true;
                    }
                    else
                    {
                        ((CustomTileViewItem)item).HorizontalAlignment = HorizontalAlignment.Left;
                    }
                }
                first = false;
            }
        }


        /// <summary>
        /// Only the maximized tile, if there is one, is changed here; the minimized tiles are
        /// aligned by the layout handler.
        /// </summary>
        private void tileView_TilesStateChanged(object sender, RadRoutedEventArgs e)
        {
            lock (_lock)
            {
                if (this.tileView.MaximizedItem != null)
                {
                    ((CustomTileViewItem)this.tileView.MaximizedItem).HorizontalAlignment = HorizontalAlignment.Center;
                }
            }
        }

        void tileView_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The row height is 0.335 of this view's ActualHeight, read when the tile view
            // resizes; a 900 px view gives a 301.5 px row.
            this.tileView.MinimizedRowHeight = new GridLength(this.ActualHeight * 0.335, GridUnitType.Pixel);
        }
    }
}
