/*
 * Holds a single tile view and keeps its layout in step with its state. Minimized tiles are
 * stretched to fill, and other tiles are centered horizontally. On resize, StackedHelper sets the
 * width of the minimized column. On each layout pass, StackedHelper limits the view's width
 * according to the last fullscreen flag and then runs CheckDiff. The handlers are detached on
 * Unloaded and attached again on the next Loaded.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Telerik.Windows.Controls;
using DramevanPlayer.Controls;
using DramevanPlayer.ViewModels;
using DramevanPlayer.Helpers;

namespace DramevanPlayer.Views
{
    public partial class FourStackOneTopTemplateView : UserControl
    {
        /// <summary>
        /// Per instance, not static; the state-change, resize and layout handlers each take it.
        /// </summary>
        object _lockObject = new object();

        public FourStackOneTopTemplateView()
        {
            // Required to initialize variables
            InitializeComponent();

             Loaded += new RoutedEventHandler(FourStackOneTopTemplateView_Loaded);

             Unloaded += new RoutedEventHandler(FourStackOneTopTemplateView_Unloaded);

             tileView.SizeChanged += this.tileView_SizeChanged;
             tileView.TilesStateChanged += new EventHandler<Telerik.Windows.RadRoutedEventArgs>(tileView_TilesStateChanged);
             tileView.OnFullScreenChanged += this.tileView_OnFullScreenChanged;
             tileView.LayoutUpdated += tileView_LayoutUpdated;
        }

        private void FourStackOneTopTemplateView_Unloaded(object sender, RoutedEventArgs e)
        {
            // Loaded is kept attached so the next Loaded can restore these handlers.
            Unloaded -= new RoutedEventHandler(FourStackOneTopTemplateView_Unloaded);

            tileView.SizeChanged -= this.tileView_SizeChanged;
            tileView.TilesStateChanged -= new EventHandler<Telerik.Windows.RadRoutedEventArgs>(tileView_TilesStateChanged);
            tileView.OnFullScreenChanged -= this.tileView_OnFullScreenChanged;
            tileView.LayoutUpdated -= tileView_LayoutUpdated;

            _handlersDetached = true;
        }

        private bool _handlersDetached;

        private void FourStackOneTopTemplateView_Loaded(object sender, RoutedEventArgs e)
        {
            // The constructor already subscribed, so the first Loaded returns here; it re-attaches
            // only after Unloaded set the flag.
            if (!_handlersDetached)
            {
                return;
            }
            _handlersDetached = false;

            Unloaded += new RoutedEventHandler(FourStackOneTopTemplateView_Unloaded);
            tileView.SizeChanged += this.tileView_SizeChanged;
            tileView.TilesStateChanged += new EventHandler<Telerik.Windows.RadRoutedEventArgs>(tileView_TilesStateChanged);
            tileView.OnFullScreenChanged += this.tileView_OnFullScreenChanged;
            tileView.LayoutUpdated += tileView_LayoutUpdated;
        }

        void tileView_TilesStateChanged(object sender, Telerik.Windows.RadRoutedEventArgs e)
        {
            lock (_lockObject)
            {
                // Each tile is checked on every state change, so a tile that leaves the minimized
                // state loses its horizontal stretch.
                foreach (CustomTileViewItem item in tileView.Items)
                {
                    if (item.TileState == TileViewItemState.Minimized)
                    {
                        item.VerticalAlignment = VerticalAlignment.Stretch;
                        item.HorizontalAlignment = HorizontalAlignment.Stretch;
                        item.HorizontalContentAlignment = HorizontalAlignment.Stretch;
                    }
                    else
                    {
                        item.VerticalAlignment = VerticalAlignment.Stretch;
                        item.HorizontalAlignment = HorizontalAlignment.Center;
                    }
                }
            }
        }

        #region Fullscreen Adjustment
        bool _isFullscreen;

        void tileView_OnFullScreenChanged(object sender, FullScreenArgs e)
        {
            // Only recorded here; each layout pass uses it.
            _isFullscreen = e.IsFullscreen;
        }

        private void tileView_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            lock (_lockObject)
            {
                StackedHelper.SetMinimizedColumnWidth(tileView);
            }
        }

        void tileView_LayoutUpdated(object sender, EventArgs e)
        {
            lock (_lockObject)
            {
                // The width limit is applied before CheckDiff on every layout pass.
                StackedHelper.SetMaxTileViewWidth(tileView, _isFullscreen);

                StackedHelper.CheckDiff(tileView);
            }
        }
        #endregion
    }
}
