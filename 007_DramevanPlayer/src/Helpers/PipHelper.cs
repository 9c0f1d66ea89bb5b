/*
 * Lays out a tile view as picture-in-picture: minimized tiles become small overlays, placed with
 * negative left margins over the maximized tile and raised above it in z-order.
 * AdjustFullscreenItemStretch sets every tile to stretch in fullscreen mode.
 * AdjustTileSizesAndPosition sizes and positions each tile, assigning a property only when its
 * value differs.
 */
using DramevanPlayer.Controls;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace DramevanPlayer.Helpers
{
    public static class PipHelper
    {
        public static void AdjustFullscreenItemStretch(CustomTileView tileView)
        {
            if (tileView.IsFullScreenMode)
            {
                //small video should have max height
                tileView.MinimizedRowHeight = new GridLength(1, GridUnitType.Star);

                foreach (CustomTileViewItem item in tileView.Items)
                {
                    item.VerticalAlignment = VerticalAlignment.Stretch;
                    item.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                    // A NaN width lets the item take its size from its alignment and layout slot
                    // instead of a fixed width.
                    item.Width = double.NaN;
                    item.Margin = new Thickness(0, 0, 0, 0);
                }
            }
            else
            {
                tileView.MinimizedRowHeight = GridLength.Auto;
            }
        }

        /// <summary>
        /// Minimized overlays get z-index 50 and the maximized tile gets 30, so the overlays draw
        /// on top.
        /// </summary>
        static int TopIndex = 50;
        static int BackIndex = 30;

        public static void AdjustTileSizesAndPosition(
            CustomTileView tileView,
            bool debriefView = false,
            double minimizedTilePercentualSizeOfMaximizedTileWidth = 0.28)
        {
            bool isOpPaneSet = false;

            double parentWidth = tileView.ActualWidth;

            // Minimized tiles are handled top to bottom by their current on-screen position, so
            // the topmost tile gets the first-tile margin.
            foreach (CustomTileViewItem item in tileView.Items.Cast<object>().Where(x => ((CustomTileViewItem)x).TileState == Telerik.Windows.Controls.TileViewItemState.Minimized).OrderBy(x => ((CustomTileViewItem)x).TryGetUIPosition().Y).ToList())
            {
                //top margin
                int topMargin = 0;
                // The first overlay gets a 40 px top margin and every later one gets 10 px.
                if (isOpPaneSet) { topMargin = 10; }
                else { topMargin = 40; isOpPaneSet = true; }

                // Example: a MaximumTileWidth of 1000 with the default ratio of 0.28 gives 280.
                double tileWidth = System.Math.Round(tileView.MaximumTileWidth * minimizedTilePercentualSizeOfMaximizedTileWidth);
                double correctLeftMargin = parentWidth - tileView.MaximumTileWidth;
                // Any extra parent width beyond the maximum tile width, clamped at zero when the
                // parent is narrower.
                if (correctLeftMargin < 0) { correctLeftMargin = 0; }

                // With a ratio of 0.28 this is 22.4 normally, and 22.4 × 1.86 = 41.664 in debrief
                // view.
                double pipMargin = minimizedTilePercentualSizeOfMaximizedTileWidth * 80 * (debriefView ? ((2 - (minimizedTilePercentualSizeOfMaximizedTileWidth / 2))) : 1);

                // Example: with a parent of 1200, a MaximumTileWidth of 1000 and a ratio of 0.28,
                // the normal left margin is Round(-280 - 22.4 - 100) = -402 and the debrief margin
                // is Round(-280 + 41.664 - 200) = -438.
                var newMargin = debriefView ?
                    new Thickness(System.Math.Round(-tileWidth + pipMargin - correctLeftMargin, 0), topMargin, 0, 0) :
                    new Thickness(System.Math.Round(-tileWidth - pipMargin - (correctLeftMargin / 2), 0), topMargin, 0, 0);

                if (item.Margin != newMargin)
                {
                    item.Margin = newMargin;
                }

                if (item.Width != tileWidth)
                {
                    item.Width = tileWidth;
                }

                if ((int)item.GetValue(Canvas.ZIndexProperty) != TopIndex)
                {
                    item.SetValue(Canvas.ZIndexProperty, TopIndex);
                }

                if (item.VerticalAlignment != VerticalAlignment.Top)
                {
                    item.VerticalAlignment = VerticalAlignment.Top;
                }

                if (item.HorizontalAlignment != System.Windows.HorizontalAlignment.Left)
                {
                    item.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                }
            }

            if (tileView.MaximizedItem != null)
            {
                CustomTileViewItem item = (CustomTileViewItem)tileView.MaximizedItem;

                //it was height, but returned Infinity. Width now returns appropriate value.
                if (!double.IsNaN(item.Width))
                {
                    item.Width = double.NaN;
                }

                //correcting offset after switching from debrief
                var newMargin = new Thickness(0, 0, 0, 0);
                if (item.Margin != newMargin)
                {
                    item.Margin = newMargin;
                }

                if ((int)item.GetValue(Canvas.ZIndexProperty) != BackIndex)
                {
                    item.SetValue(Canvas.ZIndexProperty, BackIndex);
                }

                // In debrief view the maximized tile keeps whatever horizontal alignment it
                // already has.
                if (!debriefView)
                {
                    item.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                }
            }
        }
    }
}
