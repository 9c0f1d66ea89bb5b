/*
 * Keeps the tile view's minimized column at half the tile view's current width, recomputed on
 * every resize. Unloaded removes both handlers, and nothing reattaches them.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using DramevanPlayer.Converters;

namespace DramevanPlayer.Views
{
    public partial class TwoStackedBottomSmallView : UserControl
    {
        public TwoStackedBottomSmallView()
        {
            InitializeComponent();

            Unloaded += TwoStackedBottomSmallView_Unloaded;
            tileView.SizeChanged+= tileView_SizeChanged;
        }

        private void TwoStackedBottomSmallView_Unloaded(object sender, RoutedEventArgs e)
        {
            Unloaded -= TwoStackedBottomSmallView_Unloaded;
            tileView.SizeChanged -= tileView_SizeChanged;
        }

        private void tileView_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            SetMinimizedColumnWidth();
        }


        private void SetMinimizedColumnWidth()
            {
                // Math.Round uses banker's rounding to whole pixels: an ActualWidth of 803 gives
                // 401.5, which rounds to 402.
                tileView.MinimizedColumnWidth = new GridLength(Math.Round(tileView.ActualWidth*0.5,0), GridUnitType.Pixel);
        }
    }
}
