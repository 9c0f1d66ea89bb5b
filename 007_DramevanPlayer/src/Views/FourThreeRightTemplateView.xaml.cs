/*
 * Keeps a tile view's minimized tiles vertically centred and its other tiles top-aligned, and
 * sizes the minimized column to about a third of this view's width. Handlers are attached in the
 * constructor, removed on Unloaded, and re-attached by Loaded only after an unload.
 */
namespace DramevanPlayer.Views
{
    using DramevanPlayer.Controls;
    using Telerik.Windows;
    using Telerik.Windows.Controls;
    using System.Windows;
    using System.Windows.Controls;

    public partial class FourThreeRightTemplateView : UserControl
    {
        public FourThreeRightTemplateView()
        {
            this.InitializeComponent();
            this.Loaded += _Loaded;
            this.Unloaded += _Unloaded;
            this.SizeChanged += _SizeChanged;
            this.tileView.TilesStateChanged += this.tileView_TilesStateChanged;
        }

        private void _Unloaded(object sender, RoutedEventArgs e)
        {
            this.Unloaded -= _Unloaded;
            this.SizeChanged -= _SizeChanged;
            this.tileView.TilesStateChanged -= this.tileView_TilesStateChanged;
            _handlersDetached = true;
        }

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
        }

        /// <summary>
        /// Static, so all instances of this view share the one lock.
        /// </summary>
        private static object _lock = new object() ;
        private void tileView_TilesStateChanged(object sender, RadRoutedEventArgs e)
        {
            lock (_lock)
            {
                // Each item is cast to CustomTileViewItem, so an item of any other type throws
                // InvalidCastException.
                foreach (CustomTileViewItem item in this.tileView.Items)
                {
                    if (item.TileState == TileViewItemState.Minimized)
                    {
                        item.VerticalAlignment = VerticalAlignment.Center;
                    }
                    else
                    {
                        item.VerticalAlignment = VerticalAlignment.Top;
                    }
                }
            }
        }

        private void _SizeChanged(object sender, SizeChangedEventArgs e)
        {
            lock (_lock)
            {
                // Recomputed on every resize as 0.335 of this view's width; a 1200 px view gives a
                // 402 px minimized column.
                this.tileView.MinimizedColumnWidth = new GridLength(this.ActualWidth * 0.335, GridUnitType.Pixel);
            }
        }
    }
}
