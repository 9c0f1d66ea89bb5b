using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.TransitionEffects;
using DramevanPlayer.Messages;


namespace DramevanPlayer.Controls
{
    /// <summary>
    /// Tile view whose items can take over the whole view. Sibling tile views in the same
    /// UserControl are hidden while one is in that state, and listeners are told through
    /// OnFullScreenChanged.
    /// </summary>
    public class CustomTileView : RadTileView, INotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// Holds the MaximizeMode from before full screen so ResetFromFullScreen can restore it.
        /// </summary>
        private TileViewMaximizeMode _originalMaximizedMode;

        #endregion

        #region Public Events

        /// <summary>
        /// Raised when propertyname is changed
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised when view is fullscreen
        /// </summary>
        public event EventHandler<FullScreenArgs> OnFullScreenChanged;
        #endregion

        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomTileView"/> class.
        /// </summary>
        public CustomTileView()
        {
            DefaultStyleKey = typeof(CustomTileView);
            DragMode = Telerik.Windows.Controls.TileView.TileViewDragMode.Slide;
            // LayoutUpdated fires after every layout pass, so the size properties are recomputed
            // continuously. Both handlers are removed on Unloaded.
            LayoutUpdated += CustomTileView_LayoutUpdated;
            Unloaded += CustomTileView_Unloaded;
            Loaded += CustomTileView_Loaded;
        }

        #endregion

        #region Dependency Properties

        /// <summary>
        /// Register IsFullScreenMode
        /// </summary>
        public static readonly DependencyProperty IsFullScreenModeProperty
            = DependencyProperty.Register("IsFullScreenMode", typeof(bool), typeof(CustomTileView), new PropertyMetadata(false));

        /// <summary>
        /// Register MaximumTileHeight
        /// </summary>
        public static readonly DependencyProperty MaximumTileHeightProperty
            = DependencyProperty.Register("MaximumTileHeight", typeof(double), typeof(CustomTileView), null);

        /// <summary>
        /// Register MaximumTileWidth
        /// </summary>
        public static readonly DependencyProperty MaximumTileWidthProperty
            = DependencyProperty.Register("MaximumTileWidth", typeof(double), typeof(CustomTileView), null);

        /// <summary>
        /// Register MinimizedActualColumnWidthProperty
        /// </summary>
        public static readonly DependencyProperty MinimizedActualColumnWidthProperty
            = DependencyProperty.Register("MinimizedActualColumnWidth", typeof(double), typeof(CustomTileView), null);

        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets whether current view is in full screen mode or not
        /// </summary>
        public bool IsFullScreenMode
        {
            get { return (bool)GetValue(IsFullScreenModeProperty); }
            set { SetValue(IsFullScreenModeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the maximum tile height for this view
        /// </summary>
        public double MaximumTileHeight
        {
            get { return (double)GetValue(MaximumTileHeightProperty); }
            set { SetValue(MaximumTileHeightProperty, value); }
        }

        /// <summary>
        /// Gets or sets the maximum tile width for this view
        /// </summary>
        public double MaximumTileWidth
        {
            get { return (double)GetValue(MaximumTileWidthProperty); }
            set { SetValue(MaximumTileWidthProperty, value); }
        }

        /// <summary>
        /// Gets or sets the minimized actual column width
        /// </summary>
        public double MinimizedActualColumnWidth
        {
            get { return (double)GetValue(MinimizedActualColumnWidthProperty); }
            set { SetValue(MinimizedActualColumnWidthProperty, value); }
        }

        #endregion


        #region Public Methods

        /// <summary>
        /// Resets the layout when full screen is switched off
        /// </summary>
        public void ResetFromFullScreen()
        {
            // The cast assumes every item is a CustomTileViewItem. Any other item type throws
            // here.
            foreach (CustomTileViewItem view in this.Items)
            {
                view.Visibility = Visibility.Visible;
            }

            //we need to make other views visible as well when one tile is maximized
            this.ChangeExternalTileViewsVisibility(Visibility.Visible);

            IsFullScreenMode = false;
            // Calling this without a prior SetAsFullScreen restores the field's default mode, not
            // a previously saved one.
            MaximizeMode = _originalMaximizedMode;

            if (this.OnFullScreenChanged != null)
            {
                this.OnFullScreenChanged(this, new FullScreenArgs() { IsFullscreen = false });
            }
        }

        /// <summary>
        /// Maximizes the item to the view (not actual full screen mode).
        /// Maximizing the item
        /// </summary>
        /// <param name="fullscreenitem"> whichever item wants to be maximized</param>
        public void SetAsFullScreen(CustomTileViewItem fullscreenitem)
        {
            // All items except the chosen one are collapsed. If the chosen item is not in Items,
            // every item gets hidden.
            foreach (CustomTileViewItem view in this.Items)
            {
                if (view != fullscreenitem) //Hiding all tiles except the one which will be maximized
                {
                    view.Visibility = Visibility.Collapsed;
                }
            }

            //we need to make other views invisible as well when one tile is maximized
            this.ChangeExternalTileViewsVisibility(Visibility.Collapsed);

            IsFullScreenMode = true;
            // The current mode is saved before being replaced. Calling this twice in a row would
            // save ZeroOrOne as the original, and reset would then restore that instead.
            _originalMaximizedMode = MaximizeMode;
            MaximizeMode = TileViewMaximizeMode.ZeroOrOne;
            // Forces a layout pass now, so the visibility and mode changes are measured before
            // listeners are notified.
            UpdateLayout();

            if (this.OnFullScreenChanged != null)
            {
                this.OnFullScreenChanged(this, new FullScreenArgs() { IsFullscreen = true });
            }
        }

        public void SetTileViewItemHorizontalAlignment(HorizontalAlignment horizontalAlignment)
        {
            foreach (CustomTileViewItem view in this.Items)
            {
                view.HorizontalAlignment = horizontalAlignment;
            }
        }
        #endregion

        #region Override Methods
        protected override DependencyObject GetContainerForItemOverride()
        {
            // Generated containers are plain RadTileViewItem, not CustomTileViewItem. This matters
            // for the CustomTileViewItem casts and lookups elsewhere in this class.
            return new RadTileViewItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is RadTileViewItem;
        }
        #endregion

        #region INotifyPropertyChanged Members
        /// <summary>
        /// Events Trigering fot PropertyChanged 
        /// </summary>
        /// <param name="propertyName"></param>
        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region Helper Methods

        private void ChangeExternalTileViewsVisibility(Visibility visibility)
        {
            // The search covers only the nearest UserControl ancestor. Tile views outside it are
            // left untouched.
            var otherCustomTileViews = this.ParentOfType<UserControl>().ChildrenOfType<CustomTileView>();

            foreach (CustomTileView customTileView in otherCustomTileViews)
            {
                if (customTileView != this)
                {
                    customTileView.Visibility = visibility;
                }
            }
        }
        private void CustomTileView_LayoutUpdated(object sender, EventArgs e)
        {
            // Only CustomTileViewItem containers are measured here, because the generated
            // containers are plain RadTileViewItem.
            IEnumerable<CustomTileViewItem> customTileViewItems = this.GetContainers<CustomTileViewItem>();

            if (customTileViewItems != null)
            {
                // Each value is the largest actual size across items. For example, widths of 300
                // and 450 give a MaximumTileWidth of 450. The value stays 0 when there are no
                // items or no minimized items.
                double maximumTileViewWidth = 0;
                double maximumTileViewHeight = 0;
                double minimumizedTileColumnWidth = 0;

                foreach (CustomTileViewItem customTileViewItem in customTileViewItems)
                {
                    if (customTileViewItem.ActualWidth > maximumTileViewWidth)
                    {
                        maximumTileViewWidth = customTileViewItem.ActualWidth;
                    }

                    if (customTileViewItem.ActualHeight > maximumTileViewHeight)
                    {
                        maximumTileViewHeight = customTileViewItem.ActualHeight;
                    }

                    if (customTileViewItem.TileState == TileViewItemState.Minimized)
                    {
                        if (customTileViewItem.ActualWidth > minimumizedTileColumnWidth)
                        {
                            minimumizedTileColumnWidth = customTileViewItem.ActualWidth;
                        }
                    }
                }

                MaximumTileWidth = maximumTileViewWidth;
                MaximumTileHeight = maximumTileViewHeight;
                MinimizedActualColumnWidth = minimumizedTileColumnWidth;
            }
        }


        /// <summary>
        /// Attaches the handlers again when the control is loaded after an unload.
        /// </summary>
        private void CustomTileView_Loaded(object sender, RoutedEventArgs e)
        {
            LayoutUpdated -= CustomTileView_LayoutUpdated;
            LayoutUpdated += CustomTileView_LayoutUpdated;
            Unloaded -= CustomTileView_Unloaded;
            Unloaded += CustomTileView_Unloaded;
        }

        /// <summary>
        /// Handlers are removed on unload and attached again on the next Loaded.
        /// </summary>
        private void CustomTileView_Unloaded(object sender, RoutedEventArgs e)
        {
            LayoutUpdated -= CustomTileView_LayoutUpdated;
            Unloaded -= CustomTileView_Unloaded;
        }

        #endregion
    }
}
