// Stand-in for Telerik's RadTileView/RadTileViewItem: an items control whose tiles share the area in a
// grid, or, with one tile maximized, give it the main area and stack the minimized tiles in a column
// (MinimizedColumnWidth) or a row (MinimizedRowHeight) beside it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls.TileView;

namespace Telerik.Windows
{
    public class RadRoutedEventArgs : RoutedEventArgs
    {
        public RadRoutedEventArgs() { }
        public RadRoutedEventArgs(RoutedEvent routedEvent, object source) : base(routedEvent, source) { }
    }
}

namespace Telerik.Windows.Controls.TileView
{
    public enum TileViewDragMode { Swap, Slide }
}

namespace Telerik.Windows.Controls.TransitionEffects
{
    /// <summary>Namespace of Telerik's tile transition effects; none is used here.</summary>
    internal static class TransitionEffectsNamespace { }
}

namespace Telerik.Windows.Controls
{
    public enum TileViewItemState { Restored, Maximized, Minimized }
    public enum TileViewMaximizeMode { Zero, ZeroOrOne, One }

    public class RadTileView : ItemsControl
    {
        public static readonly DependencyProperty MaximizedItemProperty = DependencyProperty.Register("MaximizedItem", typeof(object), typeof(RadTileView),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsArrange, (d, e) => ((RadTileView)d).OnMaximizedItemChanged(e.NewValue)));
        public static readonly DependencyProperty MinimizedColumnWidthProperty = DependencyProperty.Register("MinimizedColumnWidth", typeof(GridLength), typeof(RadTileView),
            new FrameworkPropertyMetadata(new GridLength(1, GridUnitType.Star), FrameworkPropertyMetadataOptions.AffectsArrange));
        public static readonly DependencyProperty MinimizedRowHeightProperty = DependencyProperty.Register("MinimizedRowHeight", typeof(GridLength), typeof(RadTileView),
            new FrameworkPropertyMetadata(new GridLength(1, GridUnitType.Star), FrameworkPropertyMetadataOptions.AffectsArrange));
        public static readonly DependencyProperty MinimizedItemsPositionProperty = DependencyProperty.Register("MinimizedItemsPosition", typeof(Dock), typeof(RadTileView),
            new FrameworkPropertyMetadata(Dock.Right, FrameworkPropertyMetadataOptions.AffectsArrange));

        private bool _changing;

        public RadTileView()
        {
            ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(TileViewPanel)));
        }

        public event EventHandler<RadRoutedEventArgs> TilesStateChanged;
        public event EventHandler<RadRoutedEventArgs> TileStateChanged;

        public object MaximizedItem { get { return GetValue(MaximizedItemProperty); } set { SetValue(MaximizedItemProperty, value); } }
        public GridLength MinimizedColumnWidth { get { return (GridLength)GetValue(MinimizedColumnWidthProperty); } set { SetValue(MinimizedColumnWidthProperty, value); } }
        public GridLength MinimizedRowHeight { get { return (GridLength)GetValue(MinimizedRowHeightProperty); } set { SetValue(MinimizedRowHeightProperty, value); } }
        public Dock MinimizedItemsPosition { get { return (Dock)GetValue(MinimizedItemsPositionProperty); } set { SetValue(MinimizedItemsPositionProperty, value); } }
        /// <summary>
        /// MaximizeMode is only read when a maximized tile is restored, so Zero does not stop a
        /// tile from being maximized here, unlike Telerik's RadTileView, where Zero allows no
        /// maximized tile and One keeps one tile maximized.
        /// </summary>
        public TileViewMaximizeMode MaximizeMode { get; set; } = TileViewMaximizeMode.ZeroOrOne;
        /// <summary>
        /// DragMode is only stored: this stub has no dragging of tiles at all, unlike Telerik's
        /// RadTileView, where the user can drag tiles to reorder them in the way DragMode picks.
        /// </summary>
        public TileViewDragMode DragMode { get; set; }

        protected override DependencyObject GetContainerForItemOverride() { return new RadTileViewItem(); }
        protected override bool IsItemItsOwnContainerOverride(object item) { return item is RadTileViewItem; }

        internal IEnumerable<RadTileViewItem> Tiles => Items.Cast<object>().Select(i => ItemContainerGenerator.ContainerFromItem(i) as RadTileViewItem ?? i as RadTileViewItem).Where(t => t != null);

        /// <summary>A maximized tile minimizes the others; with none maximized all are restored.</summary>
        private void OnMaximizedItemChanged(object item)
        {
            if (_changing) return;
            _changing = true;
            var max = item == null ? null : ItemContainerGenerator.ContainerFromItem(item) as RadTileViewItem ?? item as RadTileViewItem;
            foreach (var tile in Tiles)
                tile.TileState = max == null ? TileViewItemState.Restored : tile == max ? TileViewItemState.Maximized : TileViewItemState.Minimized;
            _changing = false;
            TilesStateChanged?.Invoke(this, new RadRoutedEventArgs());
        }

        internal void OnTileStateChanged(RadTileViewItem tile)
        {
            TileStateChanged?.Invoke(tile, new RadRoutedEventArgs());
            if (_changing) return;
            if (tile.TileState == TileViewItemState.Maximized)
                MaximizedItem = ItemContainerGenerator.ItemFromContainer(tile) is object o && o != DependencyProperty.UnsetValue ? o : tile;
            else if (tile.TileState == TileViewItemState.Restored && MaximizeMode != TileViewMaximizeMode.One && IsMaximized(tile))
                MaximizedItem = null;
        }

        private bool IsMaximized(RadTileViewItem tile) { return MaximizedItem == tile || (MaximizedItem != null && ItemContainerGenerator.ContainerFromItem(MaximizedItem) == tile); }
    }

    public class RadTileViewItem : HeaderedContentControl
    {
        public static readonly DependencyProperty TileStateProperty = DependencyProperty.Register("TileState", typeof(TileViewItemState), typeof(RadTileViewItem),
            new PropertyMetadata(TileViewItemState.Restored, (d, e) => ((RadTileViewItem)d).ParentTileView?.OnTileStateChanged((RadTileViewItem)d)));

        public TileViewItemState TileState { get { return (TileViewItemState)GetValue(TileStateProperty); } set { SetValue(TileStateProperty, value); } }
        public RadTileView ParentTileView => ItemsControl.ItemsControlFromItemContainer(this) as RadTileView;
    }

    /// <summary>Lays the tiles out: a near-square grid, or the maximized tile beside the minimized ones.</summary>
    public class TileViewPanel : Panel
    {
        private RadTileView Owner => ItemsControl.GetItemsOwner(this) as RadTileView;

        protected override Size MeasureOverride(Size availableSize)
        {
            foreach (UIElement child in InternalChildren) child.Measure(availableSize);
            return new Size(double.IsInfinity(availableSize.Width) ? 0 : availableSize.Width, double.IsInfinity(availableSize.Height) ? 0 : availableSize.Height);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            foreach (var pair in Layout(finalSize)) pair.Key.Arrange(pair.Value);
            return finalSize;
        }

        internal IEnumerable<KeyValuePair<UIElement, Rect>> Layout(Size size)
        {
            var tiles = InternalChildren.Cast<UIElement>().Where(c => c.Visibility != Visibility.Collapsed).ToList();
            var max = tiles.OfType<RadTileViewItem>().FirstOrDefault(t => t.TileState == TileViewItemState.Maximized);
            if (max == null || tiles.Count == 1)
            {
                int cols = (int)Math.Ceiling(Math.Sqrt(tiles.Count)), rows = cols == 0 ? 0 : (int)Math.Ceiling(tiles.Count / (double)cols);
                for (int i = 0; i < tiles.Count; i++)
                    yield return Pair(tiles[i], new Rect(i % cols * size.Width / cols, i / cols * size.Height / rows, size.Width / cols, size.Height / rows));
                yield break;
            }
            var minimized = tiles.Where(t => t != max).ToList();
            var dock = Owner?.MinimizedItemsPosition ?? Dock.Right;
            bool column = dock == Dock.Left || dock == Dock.Right;
            double full = column ? size.Width : size.Height;
            double band = Band(column ? Owner?.MinimizedColumnWidth : Owner?.MinimizedRowHeight, full);
            double main = full - band;
            var mainRect = column ? new Rect(dock == Dock.Left ? band : 0, 0, main, size.Height) : new Rect(0, dock == Dock.Top ? band : 0, size.Width, main);
            yield return Pair(max, mainRect);
            double bandStart = dock == Dock.Left || dock == Dock.Top ? 0 : main;
            for (int i = 0; i < minimized.Count; i++)
            {
                double step = (column ? size.Height : size.Width) / minimized.Count;
                yield return Pair(minimized[i], column ? new Rect(bandStart, i * step, band, step) : new Rect(i * step, bandStart, step, band));
            }
        }

        /// <summary>A pixel length is taken as it is; star or auto give a quarter of the side.</summary>
        private static double Band(GridLength? length, double full)
        {
            return Math.Min(full, length.HasValue && length.Value.IsAbsolute ? length.Value.Value : full / 4);
        }

        private static KeyValuePair<UIElement, Rect> Pair(UIElement e, Rect r) { return new KeyValuePair<UIElement, Rect>(e, r); }
    }
}
