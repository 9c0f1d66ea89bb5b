/*
 * Keeps one tile view's tiles sized and placed through PipHelper. A layout pass skips the work
 * unless the maximized item, the maximum tile width or the actual width changed. A tile state
 * change reapplies PipHelper's fullscreen stretch. The handlers detach on Unloaded and reattach on
 * the next Loaded.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Telerik.Windows.Controls;
using DramevanPlayer.Controls;
using DramevanPlayer.ViewModels;
using DramevanPlayer.Helpers;
using Telerik.Windows.Controls.TileView;

namespace DramevanPlayer.Views
{
    public partial class ThreeStackedPipTemplateView : UserControl
    {
        /// <summary>
        /// Static, so all instances of this view share it.
        /// </summary>
        private static object _lock = new object();

        public ThreeStackedPipTemplateView()
        {
            // Required to initialize variables
            InitializeComponent();

            Loaded += new RoutedEventHandler(FourPipTemplateView_Loaded);

            Unloaded += new RoutedEventHandler(FourPipTemplateView_Unloaded);

            LayoutUpdated += new EventHandler(FourPipTemplateView_LayoutUpdated);
            this.tileView.TileStateChanged += new EventHandler<Telerik.Windows.RadRoutedEventArgs>(_TileStateChanged);
        }

        private void FourPipTemplateView_Unloaded(object sender, RoutedEventArgs e)
        {
            this.Unloaded -= new RoutedEventHandler(FourPipTemplateView_Unloaded);

            this.LayoutUpdated -= new EventHandler(FourPipTemplateView_LayoutUpdated);
            this.tileView.TileStateChanged -= new EventHandler<Telerik.Windows.RadRoutedEventArgs>(_TileStateChanged);

            _handlersDetached = true;
        }

        private bool _handlersDetached;

        private void FourPipTemplateView_Loaded(object sender, RoutedEventArgs e)
        {
            // Returns on the first Loaded because the constructor already subscribed; it
            // reattaches only after an Unloaded.
            if (!_handlersDetached)
            {
                return;
            }
            _handlersDetached = false;

            this.Unloaded += new RoutedEventHandler(FourPipTemplateView_Unloaded);
            this.LayoutUpdated += new EventHandler(FourPipTemplateView_LayoutUpdated);
            this.tileView.TileStateChanged += new EventHandler<Telerik.Windows.RadRoutedEventArgs>(_TileStateChanged);
        }

        private double _maximumTileWidth = Double.NaN;
        private double _actualTileWidth = Double.NaN;

        private void FourPipTemplateView_LayoutUpdated(object sender, EventArgs e)
        {
            // No changes, then no layout update
            if (_maximizedItem != null
                && _maximizedItem == tileView.MaximizedItem
                && !Double.IsNaN(_maximumTileWidth)
                && _maximumTileWidth == tileView.MaximumTileWidth
                && !Double.IsNaN(_actualTileWidth)
                && _actualTileWidth == tileView.ActualWidth)
            {
                return;
            }

            // The new state is recorded before adjusting, so a later pass with the same three
            // values returns early.
            _maximizedItem = tileView.MaximizedItem;
            _maximumTileWidth = tileView.MaximumTileWidth;
            _actualTileWidth = tileView.ActualWidth;

            lock (_lock)
            {
                PipHelper.AdjustTileSizesAndPosition(this.tileView);
            }
        }

        private void _TileStateChanged(object sender, Telerik.Windows.RadRoutedEventArgs e)
        {
            lock (_lock)
            {
                // This runs on every tile state change, separate from the size check above.
                PipHelper.AdjustFullscreenItemStretch(tileView);
            }
        }

        object _maximizedItem;
    }
}
