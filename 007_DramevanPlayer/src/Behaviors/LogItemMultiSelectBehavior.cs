/*
 * Pushes a bound list of log elements into a Telerik RadGridView's selection. Whenever the
 * SelectedItems dependency property receives a new value, the grid's selection is cleared and
 * refilled from that list, and the grid is scrolled to the last selected item. Nothing here copies
 * grid selection changes back to the property.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Interactivity;
using DramevanPlayer.Helpers;
using Zalrevel.UnifiedLogLib;
using Telerik.Windows.Controls;

namespace DramevanPlayer.Behaviors
{
    public class LogItemMultiSelectBehavior : Behavior<RadGridView>, INotifyPropertyChanged
    {
        public static readonly DependencyProperty SelectedItemsProperty =
            DependencyProperty.Register("SelectedItems",
                                        typeof(List<LogElementType>),
                                        typeof(LogItemMultiSelectBehavior),
                                        new PropertyMetadata(OnSelectedItemsPropertyChanged));

        private RadGridView Grid
        {
            get { return AssociatedObject; }
        }

        protected override void OnAttached()
        {
            base.OnAttached();
        }

        public INotifyCollectionChanged SelectedItems
        {
            get { return (INotifyCollectionChanged)GetValue(SelectedItemsProperty); }
            set { SetValue(SelectedItemsProperty, value); }
        }

        /// <summary>
        /// Runs only when the property value is replaced. Adding to or removing from a list that is
        /// already bound does not reach the grid.
        /// </summary>
        private static void OnSelectedItemsPropertyChanged(DependencyObject target, DependencyPropertyChangedEventArgs args)
        {
            List<LogElementType> newSelectedItems = args.NewValue as List<LogElementType>;
            LogItemMultiSelectBehavior b = (LogItemMultiSelectBehavior)target;

            // Clearing comes first, so a null value or a value that is not a List<LogElementType>
            // leaves the grid with nothing selected.
            b.Grid.SelectedItems.Clear();
            if (newSelectedItems == null)
            {
                return;
            }

            foreach (LogElementType eleType in newSelectedItems)
            {
                b.Grid.SelectedItems.Add(eleType);
            }

            // For an empty list, LastOrDefault gives null and the cast of null succeeds, so the
            // helper receives null.
            AutoScrollHelper.ScrollRadGridViewToLogElementType(b.Grid, (LogElementType)b.Grid.SelectedItems.LastOrDefault());
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
