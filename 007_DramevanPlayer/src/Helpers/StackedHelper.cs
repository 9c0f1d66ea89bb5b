/*
 * Sizes a tile view for the stacked layout. It caps the view's width beside the log area, splits
 * the maximum tile width across the remaining tiles, and recomputes that split when the rendered
 * widths drift apart.
 */
using DramevanPlayer.Controls;
using System;
using System.Windows;

namespace DramevanPlayer.Helpers
{
    public static class StackedHelper
    {
        public static void SetMaxTileViewWidth(CustomTileView tileView, bool isFullscreen)
        {
            if (isFullscreen)
            {
                if (tileView.MaxWidth != double.PositiveInfinity)
                {
                    tileView.MaxWidth = double.PositiveInfinity;
                }
            }
            else
            {
                // Example: an App.Size.Width of 1600 and a LogWidthViewPercentage of 0.25 give a
                // main tile of 400 and a MaxWidth of 1200.
                double mainTileWidth = Math.Round(App.Size.Width * App.LogWidthViewPercentage);
                if (App.Size.Width - mainTileWidth != tileView.MaxWidth)
                {
                    double maxWidth = App.Size.Width - mainTileWidth;
                    tileView.MaxWidth = maxWidth;
                }
            }
        }

        public static void SetMinimizedColumnWidth(CustomTileView tileView)
        {
            // The maximized width is shared equally among the other tiles. With fewer than two items
            // there is nothing to share and the width is left as it is.
            if (tileView.Items.Count < 2)
            {
                return;
            }
            // Example: a MaximumTileWidth of 900 with four items gives columns of 300.
            double columnWidth = tileView.MaximumTileWidth / (tileView.Items.Count - 1);
            if (tileView.MinimizedColumnWidth.Value != columnWidth)
            {
                tileView.MinimizedColumnWidth = new GridLength(columnWidth, GridUnitType.Pixel);
            }
        }

        public static void CheckDiff(CustomTileView tileView)
        {
            double allMinimisedItems = 0;
            double lastItem = 0;
            // Minimized widths are summed, while lastItem keeps only the width of the last
            // non-minimized item.
            foreach (CustomTileViewItem item in tileView.Items)
            {
                if (item.TileState == Telerik.Windows.Controls.TileViewItemState.Minimized)
                {
                    allMinimisedItems += item.RenderSize.Width;
                }
                else
                {
                    lastItem = item.RenderSize.Width;
                }
            }

            // A gap of more than 4 px between the two triggers a recalculation of the column
            // width.
            if (Math.Abs(lastItem - allMinimisedItems) > 4)
            {
                SetMinimizedColumnWidth(tileView);
            }
        }
    }
}
