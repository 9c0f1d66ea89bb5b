/*
 * Arranges two tile views of picture-in-picture tiles stacked in rows and lets the user drag one
 * onto the other to swap their rows. Handlers are attached in the constructor and detached on
 * Unloaded. Loaded re-attaches them only after such a detach. Layout passes and resizes reposition
 * the tiles through PipHelper and shift minimized tiles left with AdjustPipPlacement. A fullscreen
 * change in either view collapses the grid rows so that only the fullscreen view's row keeps
 * height. Every adjustment runs under a lock shared by all instances.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using DramevanPlayer.ViewModels;
using DramevanPlayer.Helpers;
using Telerik.Windows.Controls.TileView;
using Telerik.Windows.Controls;
using Telerik.Windows.DragDrop;
using System.Windows.Media.Imaging;
using DramevanPlayer.Controls;

namespace DramevanPlayer.Views
{
    public partial class FourPipTemplateView : UserControl
    {
        /// <summary>
        /// Static, so every instance of this view shares it; the fullscreen, layout and resize
        /// adjustments each run inside it.
        /// </summary>
        private static readonly object _lock = new object();
        /// <summary>
        /// Filled on first use in AdjustPipPlacement from the DataContext, then reused.
        /// </summary>
        private FourPipTemplateViewModel _model;

        public FourPipTemplateView()
        {
            // Required to initialize variables
            InitializeComponent();

            Loaded += new RoutedEventHandler(FourPipTemplateView_Loaded);

            Unloaded += new RoutedEventHandler(FourPipTemplateView_Unloaded);

            LayoutUpdated += new EventHandler(FourPipTemplateView_LayoutUpdated);

            this.SizeChanged += new SizeChangedEventHandler(FourPipTemplateView_SizeChanged);

            // Both tile views share one handler; the sender tells which view changed.
            this.tileViewTop.OnFullScreenChanged += _OnFullScreenChanged;
            this.tileViewBottom.OnFullScreenChanged += _OnFullScreenChanged;

            AddDragBehavior();
        }

        private void FourPipTemplateView_Unloaded(object sender, RoutedEventArgs e)
        {
            // The handler removes itself as well, while Loaded stays attached so it can restore
            // everything when the view is shown again.
            this.Unloaded -= new RoutedEventHandler(FourPipTemplateView_Unloaded);

            this.LayoutUpdated -= new EventHandler(FourPipTemplateView_LayoutUpdated);

            this.SizeChanged -= new SizeChangedEventHandler(FourPipTemplateView_SizeChanged);

            this.tileViewTop.OnFullScreenChanged -= _OnFullScreenChanged;
            this.tileViewBottom.OnFullScreenChanged -= _OnFullScreenChanged;

            RemoveDragBehavior();

            // Lets the next Loaded know that the handlers are gone and must be attached again.
            _handlersDetached = true;
        }

        private bool _handlersDetached;

        private void FourPipTemplateView_Loaded(object sender, RoutedEventArgs e)
        {
            // The first Loaded after construction returns here because the constructor already
            // subscribed; attaching again would run every handler twice per event.
            if (!_handlersDetached)
            {
                return;
            }
            _handlersDetached = false;

            this.Unloaded += new RoutedEventHandler(FourPipTemplateView_Unloaded);
            this.LayoutUpdated += new EventHandler(FourPipTemplateView_LayoutUpdated);
            this.SizeChanged += new SizeChangedEventHandler(FourPipTemplateView_SizeChanged);
            this.tileViewTop.OnFullScreenChanged += _OnFullScreenChanged;
            this.tileViewBottom.OnFullScreenChanged += _OnFullScreenChanged;
            AddDragBehavior();
        }

        private void AddDragBehavior()
        {
            DragDropManager.AddDropHandler(this.tileViewTop, this.OnDrop);
            DragDropManager.AddDropHandler(this.tileViewBottom, this.OnDrop);
            DragDropManager.AddDragInitializeHandler(this.tileViewTop, this.OnDragInitializedRadTileView);
            DragDropManager.AddDragInitializeHandler(this.tileViewBottom, this.OnDragInitializedRadTileView);
            DragDropManager.AddDragDropCompletedHandler(this.tileViewTop, this.OnDragFromListCompleted);
            DragDropManager.AddDragDropCompletedHandler(this.tileViewBottom, this.OnDragFromListCompleted);
        }

        private void RemoveDragBehavior()
        {
            DragDropManager.RemoveDropHandler(this.tileViewTop, this.OnDrop);
            DragDropManager.RemoveDropHandler(this.tileViewBottom, this.OnDrop);
            DragDropManager.RemoveDragInitializeHandler(this.tileViewTop, this.OnDragInitializedRadTileView);
            DragDropManager.RemoveDragInitializeHandler(this.tileViewBottom, this.OnDragInitializedRadTileView);
            DragDropManager.RemoveDragDropCompletedHandler(this.tileViewTop, this.OnDragFromListCompleted);
            DragDropManager.RemoveDragDropCompletedHandler(this.tileViewBottom, this.OnDragFromListCompleted);
        }

        /// <summary>
        /// Swaps the rows of the dragged view and the view it was dropped on; dragging the row-0
        /// view onto the row-1 view puts it in row 1 and the target in row 0. Dropping a view on
        /// itself sets its row and then sets it back, so it stays put.
        /// </summary>
        private void OnDrop(object sender, Telerik.Windows.DragDrop.DragEventArgs args)
        {
            var dataItem = args.Data as CustomTileView;
            var dropTarget = sender as CustomTileView;

            var gridRow = (int)dataItem.GetValue(Grid.RowProperty);

            if (gridRow == 0)
            {
                dataItem.SetValue(Grid.RowProperty, 1);
                dropTarget.SetValue(Grid.RowProperty, 0);
            }
            else if (gridRow == 1)
            {
                dataItem.SetValue(Grid.RowProperty, 0);
                dropTarget.SetValue(Grid.RowProperty, 1);
            }

            // Undoes the hiding done when the drag started.
            dataItem.Opacity = 1.0;
        }

        private void OnDragInitializedRadTileView(object sender, DragInitializeEventArgs args)
        {
            var sourceItem = sender as CustomTileView;

            // The snapshot size is the view's actual size truncated to whole pixels, rendered at
            // 96 DPI.
            var dragVisual = new RenderTargetBitmap((int)sourceItem.ActualWidth, (int)sourceItem.ActualHeight, 96, 96, PixelFormats.Pbgra32);
            dragVisual.Render(sourceItem);
            var image = new Image
                        {
                            Source = dragVisual,
                            Opacity = 1.0
                        };

            args.DragVisual = image;
            // The tile view itself travels as the drag data, which is what OnDrop and
            // OnDragFromListCompleted read back.
            args.Data = sourceItem;
            args.AllowedEffects = DragDropEffects.Move;
            args.Handled = true;

            // The source is hidden while its snapshot follows the pointer; the drop and completion
            // handlers set it back to 1.
            sourceItem.Opacity = 0.0;
        }

        private void OnDragFromListCompleted(object sender, DragDropCompletedEventArgs args)
        {
            // Runs whether or not a drop happened, so a cancelled drag also makes the view visible
            // again.
            var dataItem = (CustomTileView)args.Data;
            dataItem.Opacity = 1.0;
        }

        #region Fullscreen Adjustment
        bool _isFullscreen;
        // For fullscreen adjustment
        private void _OnFullScreenChanged(object sender, FullScreenArgs e)
        {
            lock (_lock)
            {
                var tileView = (CustomTileView)sender;
                _isFullscreen = e.IsFullscreen;
                // Only visible items of the view that raised the event are changed; a NaN width
                // lets the item size itself from its alignment.
                if (e.IsFullscreen)
                {
                    // Go non linear fullscreen.
                    foreach (CustomTileViewItem item in tileView.Items.Cast<object>().Where(x => ((CustomTileViewItem)x).Visibility == Visibility.Visible).ToList())
                    {
                        item.HorizontalAlignment = HorizontalAlignment.Stretch;
                        item.VerticalAlignment = VerticalAlignment.Stretch;
                        item.Width = Double.NaN;
                        item.Margin = new Thickness(0, 0, 0, 0);
                    }
                }
                else
                {
                    foreach (CustomTileViewItem item in tileView.Items.Cast<object>().Where(x => ((CustomTileViewItem)x).Visibility == Visibility.Visible).ToList())
                    {
                        // Leaving fullscreen pins visible items to the top-left and clears any
                        // width and margin set earlier.
                        item.HorizontalAlignment = HorizontalAlignment.Left;
                        item.VerticalAlignment = VerticalAlignment.Top;
                        item.Width = Double.NaN;
                        item.Margin = new Thickness(0, 0, 0, 0);
                    }
                }

                // Both rows are collapsed first, then the row of each fullscreen view gets one
                // star, so a single fullscreen view fills the grid.
                if (tileViewTop.IsFullScreenMode || tileViewBottom.IsFullScreenMode)
                {
                    tileViewBottomRow.Height = new GridLength(0, GridUnitType.Pixel);
                    tileViewTopRow.Height = new GridLength(0, GridUnitType.Pixel);

                    if (tileViewTop.IsFullScreenMode)
                    {
                        SetRowFullscreen(tileViewTop);
                    }
                    if (tileViewBottom.IsFullScreenMode)
                    {
                        SetRowFullscreen(tileViewBottom);
                    }
                }
                else
                {
                    // With neither view fullscreen, the two rows split the height equally.
                    tileViewTopRow.Height = new GridLength(1, GridUnitType.Star);
                    tileViewBottomRow.Height = new GridLength(1, GridUnitType.Star);
                }
            }
        }

        /// <summary>
        /// Gives the grid row that holds the given tile view a height of one star.
        /// </summary>
        private void SetRowFullscreen(CustomTileView tileView)
        {
            // The row is read from the view at call time, because a drag swap may have moved the
            // view to the other row.
            var row = Grid.GetRow(tileView);
            LayoutRoot.RowDefinitions[row].Height = new GridLength(1, GridUnitType.Star);
        }
        #endregion

        /// <summary>
        /// NaN marks "not recorded yet"; together with _maximizedItem these hold the top view's
        /// state from the last full adjustment.
        /// </summary>
        private double _maximumTileWidth = Double.NaN;
        private double _actualWidth = Double.NaN;

        private void FourPipTemplateView_LayoutUpdated(object sender, EventArgs e)
        {
            // No changes, then no layout update
            
            if (_maximizedItem != null 
                && _maximizedItem == tileViewTop.MaximizedItem
                && !Double.IsNaN(_maximumTileWidth)
                && _maximumTileWidth == tileViewTop.MaximumTileWidth
                && !Double.IsNaN(_actualWidth)
                && _actualWidth == tileViewTop.ActualWidth)
            {

                // The top view is unchanged since the last pass, so only the bottom view is placed
                // again. While no item is maximized, _maximizedItem stays null and every pass
                // takes the full path below.
                AdjustPipPlacement(tileViewBottom);

                PipHelper.AdjustTileSizesAndPosition(this.tileViewBottom, debriefView: true);

                return;
            }

            // The new state is recorded before adjusting, so the next pass with identical values
            // takes the short path above.
            _maximizedItem = tileViewTop.MaximizedItem;
            _maximumTileWidth = tileViewTop.MaximumTileWidth;
            _actualWidth = tileViewTop.ActualWidth;

            lock (_lock)
            {
                AdjustPipPlacement(tileViewTop);
                AdjustPipPlacement(tileViewBottom);

                AdjustTilePositions();
            }
        }

        private void FourPipTemplateView_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            lock (_lock)
            {
                // A resize repositions tiles in both views but leaves the pip shift alone.
                AdjustTilePositions();
            }
        }

        /// <summary>
        /// The top view's maximized item at the last full layout adjustment.
        /// </summary>
        object _maximizedItem;

        private void AdjustPipPlacement(CustomTileView tileView)
        {
            // Adjust pip placement when click in pip timeline when pip is maximized
            
            if (this._model == null)
            {
                // The DataContext is read once here; later calls reuse the cached model.
                this._model = (FourPipTemplateViewModel)this.DataContext;
            }

            // Adjust so pip is not behind timeline control
            double width = 0;
            // Example: an expanded timeline gives 150, which app fullscreen raises to 225; a
            // collapsed one gives 70, or 105 in fullscreen.
            if (this._model.TimelineIsExpanded)
            {
                width = 150;
            }
            else
            {
                width = 70;
            }

            if (App.IsInFullscreenMode)
            {
                width = width * 1.5;
            }

            // Minimized tiles are shifted left by that width, and all other tiles lose any shift,
            // so a tile that leaves the minimized state moves back.
            foreach (CustomTileViewItem item in tileView.Items)
            {
                if (item.TileState == TileViewItemState.Minimized)
                {
                    var transform = new TranslateTransform();
                    transform.X = width * -1; // Reverse direction, shifted to the left
                    item.RenderTransform = transform;
                }
                else
                {
                    item.RenderTransform = null;
                }
            }
        }

        private void AdjustTilePositions()
        {
            // Both views are sized with debriefView set to true.
            PipHelper.AdjustTileSizesAndPosition(this.tileViewTop, debriefView: true);
            PipHelper.AdjustTileSizesAndPosition(this.tileViewBottom, debriefView: true);
        }
    }
}
