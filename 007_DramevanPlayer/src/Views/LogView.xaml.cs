/*
 * Code-behind for the log view. It keeps bindingHub.Property2 matched to the log grid's width,
 * stacks the tab items so the selected one is on top, and reports the selected tab's header to the
 * view model's parent. It also steps through the log grid rows that match the search text. The
 * layout handlers are attached in the constructor and removed on Unloaded. Any edit of the search
 * box resets the match position, so the next ScrollGridToGridRow call starts again at the first
 * match.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DramevanPlayer.Converters;
using DramevanPlayer.Helpers;
using DramevanPlayer.ViewModels;
using Zalrevel.UnifiedLogLib;
using Telerik.Windows.Controls;

namespace DramevanPlayer.Views
{
    public partial class LogView : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Index into the match list built by ScrollGridToGridRow of the row to scroll to next. It
        /// wraps back to 0 after the last match.
        /// </summary>
        private int _currentSearchPosition;

        public LogView()
        {
            InitializeComponent();
            txtSearch.TextChanged += txtSearch_TextChanged;
            LayoutRoot.LayoutUpdated += LayoutRoot_LayoutUpdated;
            LayoutRoot.SizeChanged += LayoutRoot_SizeChanged;
            Unloaded += LogView_Unloaded;
            _currentSearchPosition = 0;
        }

        private void LayoutRoot_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Caps the control at the width held in App.Size each time the layout root is resized.
            MaxWidth = App.Size.Width;
        }

        void LogView_Unloaded(object sender, RoutedEventArgs e)
        {
            // LayoutUpdated fires on every layout pass, so detaching it here stops width
            // adjustments for a view that has left the tree.
            LayoutRoot.LayoutUpdated -= LayoutRoot_LayoutUpdated;
            LayoutRoot.SizeChanged -= LayoutRoot_SizeChanged;
            Unloaded -= LogView_Unloaded;
        }

        private void LayoutRoot_LayoutUpdated(object sender, System.EventArgs e)
        {
            AdjustLogGridTextWidth();
        }

        /// <summary>
        /// Needs to be called from the Layout updated event but also so when the tabcontrols selectionchanged is triggered the grid will be adjusted since it reverts back to the default width as the grid is reloaded.
        /// </summary>
        private void AdjustLogGridTextWidth()
        {
            // ActualWidth is 0 before the grid has been measured, and skipping that case keeps
            // Property2 from becoming -150. Example: a grid 900 wide sets Property2 to 750.
            if (logContainerGrid.ActualWidth != 0)
            {
                bindingHub.Property2 = logContainerGrid.ActualWidth - 150;
            }
        }

        void txtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            _currentSearchPosition = 0;
        }

        private void RadTabControl_PreviewSelectionChanged(object sender, RadSelectionChangedEventArgs e)
        {
            ArrangeTabZindexes();
        }

        private void logTabControl_Loaded(object sender, RoutedEventArgs e)
        {
            ArrangeTabZindexes();
        }

        private void ArrangeTabZindexes()
        {
            if (logTabControl != null)
            {
                // The selected tab gets ZIndex 1 and every other tab gets the negative of its
                // index. With four tabs and the third selected, the ZIndexes are 0, -1, 1, -3, so
                // the selected tab is drawn on top and earlier tabs sit above later ones.
                foreach (RadTabItem item in logTabControl.Items)
                {
                    if (item.IsSelected)
                    {
                        item.SetValue(Canvas.ZIndexProperty, 1);
                        // A null DataContext casts to null and is caught by the check below, which
                        // leaves SelectedTabHeading unchanged.
                        LogViewModel logRenderingViewModel = (LogViewModel)DataContext;	// ReSharper disable ConditionIsAlwaysTrueOrFalse
                        if (logRenderingViewModel != null && logRenderingViewModel.ParentModel != null)
                        {
                            logRenderingViewModel.ParentModel.SelectedTabHeading =
                            item.Header.ToString();
                        }

                        // ReSharper restore ConditionIsAlwaysTrueOrFalse
                    }
                    else
                    {
                        item.SetValue(Canvas.ZIndexProperty,
                                      logTabControl.Items.IndexOf(item)*-1);
                    }
                }
            }
        }

        public void ScrollGridToGridRow()
        {
            // Searching starts only at four or more characters. Shorter text leaves both the grid
            // and the position untouched.
            if (txtSearch.Text.Length > 3)
            {
                var list = new List<LogElementType>();
                // A row matches when the lowercased search text appears in its debrief comment or
                // in its log item as rendered by logItemTextParserConverter. A missing part counts
                // as an empty string.
                foreach (object item in logGrid.Items)
                {
                    var logElementType = (LogElementType) item;
                    var logItemText = string.Empty;
                    var debriefText = string.Empty;
                    if (logElementType.LogItem != null)
                    {
                        logItemText = logItemTextParserConverter.Convert(logElementType.LogItem, null, null, null).ToString();
                    }
                    if (logElementType.DebriefComment != null)
                    {
                        debriefText = logElementType.DebriefComment.PrimitiveValue;
                    }
                    if (debriefText.ToLowerInvariant().Contains(txtSearch.Text.ToLowerInvariant()) || logItemText.ToLowerInvariant().Contains(txtSearch.Text.ToLowerInvariant()))
                    {
                        list.Add(logElementType);
                    }

                }
                if (list.Count() > 0)
                {
                    // The match list can shrink between calls, so a stored position past its end
                    // is reset before indexing.
                    if (_currentSearchPosition >= list.Count())
                    {
                        _currentSearchPosition = 0;
                    }
                    AutoScrollHelper.ScrollRadGridViewToLogElementType(logGrid, list[_currentSearchPosition]);
                    // Advance and wrap: with three matches, successive calls scroll to matches 0,
                    // 1, 2 and then 0 again.
                    _currentSearchPosition++;
                    if (_currentSearchPosition == list.Count())
                    {
                        _currentSearchPosition = 0;
                    }
                }
            }
        }

        #region Navigation

        public event PropertyChangedEventHandler PropertyChanged;

        // NOTIFY
        private void NotifyPropertyChanged(string propertyName)
        {
            // The event is raised only when a handler is attached, because invoking a null event
            // would throw.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
