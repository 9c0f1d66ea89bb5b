/*
 * Centres a log entry's row vertically in a Telerik RadGridView after the grid has scrolled the
 * row into view.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Zalrevel.UnifiedLogLib;
using Telerik.Windows.Controls;

namespace DramevanPlayer.Helpers
{
    /// <summary>
    /// A collection of helper methods used to support the autoscroll feature
    /// </summary>
    public static class AutoScrollHelper
    {
        /// <summary>
        /// The core helper method - attempts to scroll automatically so a certain data item is within the view of a grid
        /// </summary>
        public static void ScrollRadGridViewToLogElementType(RadGridView grid, LogElementType dataItem)
        {
            // ScrollIntoViewAsync first brings the item's row into view, then passes that row to
            // this callback, which adjusts the scroll further.
            grid.ScrollIntoViewAsync(dataItem, gridRow =>
                                                {
                                                    // Any exception from the visual-tree lookups or the
                                                    // scrolling is swallowed, leaving the row where
                                                    // ScrollIntoViewAsync put it.
                                                    try
                                                    {
                                                        var gridParent = gridRow.ParentOfType<RadGridView>();
                                                        if (gridParent != null)
                                                        {
                                                            var viewer = gridParent.ChildrenOfType<Telerik.Windows.Controls.GridView.GridViewScrollViewer>().FirstOrDefault();
                                                            var gridHeightHalf = grid.ActualHeight/2;
                                                            var gridRowTransform = gridRow.TransformToVisual(gridParent);
                                                            var gridRowPosition = gridRowTransform.Transform(new Point(0, 0));
                                                            // The row's top edge relative to the grid, minus
                                                            // half the grid height, is how far to scroll to
                                                            // bring that edge to mid-height. Example: height
                                                            // 400, row at Y 500 and offset 300 give a
                                                            // misalignment of 300 and a target of 600; targets
                                                            // above the top are clamped to 0.
                                                            var misalignment = gridRowPosition.Y - gridHeightHalf;
                                                            var targetScrollPosition = viewer.VerticalOffset + misalignment;
                                                            if (targetScrollPosition < 0)
                                                                targetScrollPosition = 0;
                                                            viewer.ScrollToVerticalOffset(targetScrollPosition);
                                                        }
                                                    }
                                                    catch (Exception)
                                                    {
                                                    }
                                                    return;
                                                });
        }
    }
}
