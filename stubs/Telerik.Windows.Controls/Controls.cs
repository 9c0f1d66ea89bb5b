// Stand-in for the other Telerik pieces the player uses: the grid view (over WPF's DataGrid), the tab
// control, the tree-walking and container extensions, drag-and-drop (over WPF's DragDrop), the
// template selector and the chart's scatter series (points placed by their values) and data point.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Telerik.Windows.Controls.GridView
{
    public class GridViewScrollViewer : ScrollViewer { }
}

namespace Telerik.Windows.Controls
{
    /// <summary>A data grid whose SelectedItems is a generic collection kept in step with the grid's selection.</summary>
    public class RadGridView : DataGrid
    {
        private bool _syncing;

        public RadGridView()
        {
            SelectedItems = new ObservableCollection<object>();
            SelectedItems.CollectionChanged += (s, e) => Sync(() => { base.SelectedItems.Clear(); foreach (var i in SelectedItems) base.SelectedItems.Add(i); });
            SelectionChanged += (s, e) => Sync(() => { SelectedItems.Clear(); foreach (var i in base.SelectedItems) SelectedItems.Add(i); });
        }

        public new ObservableCollection<object> SelectedItems { get; }

        private void Sync(Action action)
        {
            if (_syncing) return;
            _syncing = true;
            try { action(); } finally { _syncing = false; }
        }

        /// <summary>Scrolls the item into view, then hands its row to the callback.</summary>
        public void ScrollIntoViewAsync(object dataItem, Action<FrameworkElement> scrollFinishedCallback)
        {
            // This scrolls and calls back before returning, and never calls back if no row is
            // generated for the item, whereas Telerik's version scrolls asynchronously and calls
            // back once the scroll is done.
            ScrollIntoView(dataItem);
            UpdateLayout();
            if (ItemContainerGenerator.ContainerFromItem(dataItem) is FrameworkElement row) scrollFinishedCallback(row);
        }
    }

    public class RadTabItem : TabItem { }

    public class RadSelectionChangedEventArgs : SelectionChangedEventArgs
    {
        public RadSelectionChangedEventArgs(RoutedEvent id, System.Collections.IList removed, System.Collections.IList added) : base(id, removed, added) { }
    }

    public delegate void RadSelectionChangedEventHandler(object sender, RadSelectionChangedEventArgs e);

    public class RadTabControl : TabControl
    {
        public event RadSelectionChangedEventHandler PreviewSelectionChanged;

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            // This is raised only after WPF has already changed the selection, so a handler that
            // sets Handled cannot cancel it, as it can with Telerik's PreviewSelectionChanged.
            PreviewSelectionChanged?.Invoke(this, new RadSelectionChangedEventArgs(e.RoutedEvent, e.RemovedItems, e.AddedItems));
            base.OnSelectionChanged(e);
        }
    }

    public class DataTemplateSelector : System.Windows.Controls.DataTemplateSelector { }

    public static class TreeExtensions
    {
        public static T ParentOfType<T>(this DependencyObject element) where T : DependencyObject
        {
            for (var p = element == null ? null : VisualTreeHelper.GetParent(element); p != null; p = VisualTreeHelper.GetParent(p))
                if (p is T t) return t;
            return null;
        }

        public static IEnumerable<T> ChildrenOfType<T>(this DependencyObject element) where T : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                var child = VisualTreeHelper.GetChild(element, i);
                if (child is T t) yield return t;
                foreach (var c in child.ChildrenOfType<T>()) yield return c;
            }
        }

        public static IEnumerable<T> GetContainers<T>(this ItemsControl itemsControl) where T : DependencyObject
        {
            return itemsControl.Items.Cast<object>().Select(i => i as T ?? itemsControl.ItemContainerGenerator.ContainerFromItem(i) as T).Where(c => c != null);
        }
    }
}

namespace Telerik.Windows.DragDrop
{
    public class DragEventArgs : RoutedEventArgs
    {
        public object Data { get; set; }
        public DragDropEffects Effects { get; set; }
    }

    public class DragInitializeEventArgs : RoutedEventArgs
    {
        public object Data { get; set; }
        public object DragVisual { get; set; }
        public DragDropEffects AllowedEffects { get; set; }
    }

    public class DragDropCompletedEventArgs : RoutedEventArgs
    {
        public object Data { get; set; }
        public DragDropEffects Effects { get; set; }
    }

    public delegate void DragEventHandler(object sender, DragEventArgs e);
    public delegate void DragInitializeEventHandler(object sender, DragInitializeEventArgs e);
    public delegate void DragDropCompletedEventHandler(object sender, DragDropCompletedEventArgs e);

    /// <summary>Drag-and-drop between elements over WPF's DragDrop: a left-button drag starts it, the drop and the completion are reported.</summary>
    public static class DragDropManager
    {
        private static readonly Dictionary<Delegate, Delegate> _wrappers = new Dictionary<Delegate, Delegate>();

        public static void AddDropHandler(UIElement element, DragEventHandler handler)
        {
            System.Windows.DragEventHandler w = (s, e) => handler(s, new DragEventArgs { Data = e.Data.GetData(typeof(object).FullName) ?? e.Data.GetData(e.Data.GetFormats().FirstOrDefault()), Effects = e.Effects });
            _wrappers[handler] = w;
            element.AllowDrop = true;
            element.Drop += w;
        }

        public static void RemoveDropHandler(UIElement element, DragEventHandler handler)
        {
            if (_wrappers.TryGetValue(handler, out var w)) { element.Drop -= (System.Windows.DragEventHandler)w; _wrappers.Remove(handler); }
        }

        public static void AddDragInitializeHandler(UIElement element, DragInitializeEventHandler handler)
        {
            System.Windows.Input.MouseEventHandler w = (s, e) =>
            {
                if (e.LeftButton != System.Windows.Input.MouseButtonState.Pressed) return;
                var args = new DragInitializeEventArgs();
                handler(s, args);
                if (args.Data == null) return;
                // Any DragVisual the handler sets is ignored, so the drag shows no visual of its
                // own, while Telerik's drag shows that visual.
                var effects = System.Windows.DragDrop.DoDragDrop(element, new DataObject(typeof(object).FullName, args.Data), args.AllowedEffects);
                if (_completed.TryGetValue(element, out var done)) done(s, new DragDropCompletedEventArgs { Data = args.Data, Effects = effects });
            };
            _wrappers[handler] = w;
            element.MouseMove += w;
        }

        public static void RemoveDragInitializeHandler(UIElement element, DragInitializeEventHandler handler)
        {
            if (_wrappers.TryGetValue(handler, out var w)) { element.MouseMove -= (System.Windows.Input.MouseEventHandler)w; _wrappers.Remove(handler); }
        }

        private static readonly Dictionary<UIElement, DragDropCompletedEventHandler> _completed = new Dictionary<UIElement, DragDropCompletedEventHandler>();
        /// <summary>
        /// Each element keeps one completion handler here: adding another replaces it, and removing
        /// drops the element's handler whatever handler is passed, whereas Telerik's routed event
        /// keeps and removes each handler separately.
        /// </summary>
        public static void AddDragDropCompletedHandler(UIElement element, DragDropCompletedEventHandler handler) { _completed[element] = handler; }
        public static void RemoveDragDropCompletedHandler(UIElement element, DragDropCompletedEventHandler handler) { _completed.Remove(element); }
    }
}

namespace Telerik.Charting
{
    public class ScatterDataPoint
    {
        public double XValue { get; set; }
        public double YValue { get; set; }
        public object DataItem { get; set; }
    }
}

namespace Telerik.Windows.Controls.ChartView
{
    /// <summary>
    /// A scatter series: each item of ItemsSource becomes a ScatterDataPoint whose values are the item's properties that
    /// XValueBinding and YValueBinding name; its marker is the template the PointTemplateSelector picks for it (else
    /// PointTemplate), centred on its place in the series' area between the axis ranges (the vertical one upwards).
    /// A point without both values is not shown.
    /// </summary>
    public class ScatterPointSeries : ItemsControl
    {
        public static readonly DependencyProperty HorizontalMinimumProperty = Axis("HorizontalMinimum");
        public static readonly DependencyProperty HorizontalMaximumProperty = Axis("HorizontalMaximum");
        public static readonly DependencyProperty VerticalMinimumProperty = Axis("VerticalMinimum");
        public static readonly DependencyProperty VerticalMaximumProperty = Axis("VerticalMaximum");

        internal Panel Host;

        public ScatterPointSeries()
        {
            ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(ScatterPanel)));
        }

        private static DependencyProperty Axis(string name)
        {
            return DependencyProperty.Register(name, typeof(double), typeof(ScatterPointSeries), new PropertyMetadata(0.0, (d, e) => ((ScatterPointSeries)d).Host?.InvalidateArrange()));
        }

        public double HorizontalMinimum { get { return (double)GetValue(HorizontalMinimumProperty); } set { SetValue(HorizontalMinimumProperty, value); } }
        public double HorizontalMaximum { get { return (double)GetValue(HorizontalMaximumProperty); } set { SetValue(HorizontalMaximumProperty, value); } }
        public double VerticalMinimum { get { return (double)GetValue(VerticalMinimumProperty); } set { SetValue(VerticalMinimumProperty, value); } }
        public double VerticalMaximum { get { return (double)GetValue(VerticalMaximumProperty); } set { SetValue(VerticalMaximumProperty, value); } }
        public string XValueBinding { get; set; }
        public string YValueBinding { get; set; }
        public DataTemplate PointTemplate { get; set; }
        public System.Windows.Controls.DataTemplateSelector PointTemplateSelector { get; set; }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            var point = new Telerik.Charting.ScatterDataPoint { XValue = Value(item, XValueBinding), YValue = Value(item, YValueBinding), DataItem = item };
            var presenter = (ContentPresenter)element;
            presenter.Content = point;
            presenter.ContentTemplate = PointTemplateSelector?.SelectTemplate(point, this) ?? PointTemplate;
        }

        private static double Value(object item, string property)
        {
            var value = property == null ? null : item.GetType().GetProperty(property)?.GetValue(item);
            return value == null ? double.NaN : Convert.ToDouble(value);
        }

        /// <summary>Where a point goes in an area of the given size; NaN when it has no place.</summary>
        internal Point Place(Telerik.Charting.ScatterDataPoint point, Size size)
        {
            return new Point((point.XValue - HorizontalMinimum) / (HorizontalMaximum - HorizontalMinimum) * size.Width,
                (1 - (point.YValue - VerticalMinimum) / (VerticalMaximum - VerticalMinimum)) * size.Height);
        }
    }

    /// <summary>The series' items panel: each marker centred on its point's place.</summary>
    public class ScatterPanel : Panel
    {
        protected override Size MeasureOverride(Size availableSize)
        {
            foreach (UIElement child in InternalChildren) child.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            return new Size();
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            var series = ItemsControl.GetItemsOwner(this) as ScatterPointSeries;
            if (series != null) series.Host = this;
            foreach (UIElement child in InternalChildren)
            {
                var point = (child as ContentPresenter)?.Content as Telerik.Charting.ScatterDataPoint;
                var at = series != null && point != null ? series.Place(point, finalSize) : new Point(double.NaN, double.NaN);
                var size = child.DesiredSize;
                child.Arrange(double.IsNaN(at.X) || double.IsNaN(at.Y) || double.IsInfinity(at.X) || double.IsInfinity(at.Y) ? new Rect() : new Rect(at.X - size.Width / 2, at.Y - size.Height / 2, size.Width, size.Height));
            }
            return finalSize;
        }
    }
}
