/*
 * Keeps a tile view's column widths and tile alignment in line with its size, tile states and
 * fullscreen state, mostly through StackedHelper. The minimized column width is set when the tile
 * view loads and again on each resize. Each layout pass applies the maximum width for the current
 * fullscreen flag and then calls StackedHelper.CheckDiff. A change in tile states realigns every
 * tile. The size, state and layout handlers share _lockObject. Unloaded detaches the tile view
 * handlers, and the still-attached Loaded handler reattaches them on the next load.
 */
using System.Windows;
using System.Windows.Controls;
using DramevanPlayer.Controls;
using DramevanPlayer.Helpers;
using Telerik.Windows;
using Telerik.Windows.Controls;

namespace DramevanPlayer.Views
{
    public partial class ThreeStackOneTopTemplateView : UserControl
    {
        /// <summary>
        /// Last state reported by OnFullScreenChanged and read by each layout pass. It is false
        /// until the first event.
        /// </summary>
        private bool _isFullscreen;
        private object _lockObject = new object();

        public ThreeStackOneTopTemplateView()
        {
            InitializeComponent();

            Loaded += ThreeStackOneTopTemplateView_Loaded;
            Unloaded += ThreeStackOneTopTemplateView_Unloaded;
            tileView.SizeChanged += tileView_SizeChanged;
            tileView.Loaded += tileView_Loaded;
            tileView.TilesStateChanged += tileView_TilesStateChanged;
            tileView.OnFullScreenChanged += tileView_OnFullScreenChanged;
            tileView.LayoutUpdated += tileView_LayoutUpdated;
        }

        private void ThreeStackOneTopTemplateView_Unloaded(object sender, RoutedEventArgs e)
        {
            Unloaded -= ThreeStackOneTopTemplateView_Unloaded;
            tileView.SizeChanged -= tileView_SizeChanged;
            tileView.Loaded -= tileView_Loaded;
            tileView.TilesStateChanged -= tileView_TilesStateChanged;
            tileView.OnFullScreenChanged -= tileView_OnFullScreenChanged;
            tileView.LayoutUpdated -= tileView_LayoutUpdated;
            _handlersDetached = true;
        }

        /// <summary>
        /// Set by Unloaded and cleared on the next Loaded. The first Loaded after construction
        /// finds it false and adds nothing, since the constructor already attached every handler.
        /// </summary>
        private bool _handlersDetached;

        private void ThreeStackOneTopTemplateView_Loaded(object sender, RoutedEventArgs e)
        {
            if (!_handlersDetached)
            {
                return;
            }
            _handlersDetached = false;
            // Reattaches the same set the constructor added, including Unloaded itself. Each
            // unload removes one subscription per handler and each reload adds one back, so the
            // view can unload and reload repeatedly without duplicate handlers.
            Unloaded += ThreeStackOneTopTemplateView_Unloaded;
            tileView.SizeChanged += tileView_SizeChanged;
            tileView.Loaded += tileView_Loaded;
            tileView.TilesStateChanged += tileView_TilesStateChanged;
            tileView.OnFullScreenChanged += tileView_OnFullScreenChanged;
            tileView.LayoutUpdated += tileView_LayoutUpdated;
        }

        // Sets the MinimizedColumnWidth when the TileView is loaded
        private void tileView_Loaded(object sender, RoutedEventArgs e)
        {
            StackedHelper.SetMinimizedColumnWidth(tileView);
        }

        private void tileView_OnFullScreenChanged(object sender, FullScreenArgs e)
        {
            _isFullscreen = e.IsFullscreen;
        }

        private void tileView_TilesStateChanged(object sender, RadRoutedEventArgs e)
        {
            // ReSharper disable InconsistentlySynchronizedField
            lock (_lockObject)
            {
                foreach (CustomTileViewItem tileViewItem in tileView.Items)
                {
                    // Minimized tiles stretch in both directions and stretch their content. Every
                    // other tile stretches only vertically and is centred horizontally.
                    if (tileViewItem.TileState == TileViewItemState.Minimized)
                    {
                        tileViewItem.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
                        tileViewItem.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                        tileViewItem.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Stretch;
                    }
                    else
                    {
                        tileViewItem.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
                        tileViewItem.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                    }
                }
            }
            // ReSharper restore InconsistentlySynchronizedField
        }

        // Sets the MinimizedColumnWidth when the TileView is resized
        private void tileView_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // ReSharper disable InconsistentlySynchronizedField
            lock(_lockObject)
            {
                StackedHelper.SetMinimizedColumnWidth(tileView);
            }
            // ReSharper restore InconsistentlySynchronizedField
        }

        private void tileView_LayoutUpdated(object sender, System.EventArgs e)
        {
            // ReSharper disable InconsistentlySynchronizedField
            lock (_lockObject)
            {
                // The maximum width is set first, and CheckDiff then runs under the same lock.
                StackedHelper.SetMaxTileViewWidth(tileView, _isFullscreen);
                StackedHelper.CheckDiff(tileView);
            }
            // ReSharper restore InconsistentlySynchronizedField
        }

        /// <summary>
        /// Debug aid that writes each tile's rendered width and height to debug output, labelled
        /// with its header. It totals the widths of minimized tiles in a local variable and returns
        /// nothing.
        /// </summary>
        private void PrintDimensions()
        {
            double top = 0;
            foreach (CustomTileViewItem tileViewItem in tileView.Items)
            {
                System.Diagnostics.Debug.WriteLine(tileViewItem.Header + ".X: " + tileViewItem.RenderSize.Width +"\n");
                System.Diagnostics.Debug.WriteLine(tileViewItem.Header + ".Y: " + tileViewItem.RenderSize.Height + "\n");
                if (tileViewItem.TileState == TileViewItemState.Minimized)
                {
                    top += tileViewItem.RenderSize.Width;
                }
                else
                {
                    double down = tileViewItem.RenderSize.Width;
                }
            }
        }
    }
}
