/*
 * Shows a delayed time popup above the timebar slider. Mouse moves record the cursor in slider and
 * view coordinates and start a 500 ms timer. The timer's tick turns that position into a tick
 * value, formats it through the converter and places the popup at the cursor. Leaving the slider
 * stops the timer and hides the popup. An animation-completed handler tells the view model the
 * layout changed, then refreshes the parent's layout.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Caliburn.Micro;
using DramevanPlayer.Converters;
using DramevanPlayer.Resources;
using DramevanPlayer.ViewModels;

namespace DramevanPlayer.Views
{
    public partial class TimeLineView : UserControl
    {
        private const int TIMELINE_INFOPOPUP_DELAY_MILLISECONDS = 500;
        /// <summary>
        /// Cursor point relative to the slider, used to compute the hovered value; the next field
        /// holds the same point relative to this view, used to place the popup.
        /// </summary>
        private Point _currentCursorPositionInSlider;
        private Point _currentCursorPositionInTimeLineView;
        private DispatcherTimer _mouseOverTimer;
        private RelativeTicksToDateTimeConverter _timeConverter;
        #region constructors and event wiring


        public TimeLineView()
        {
            InitializeComponent();
            // Registered with handledEventsToo set to true so the handler still runs after the
            // slider has marked the button event handled.
            sliderTimebar.AddHandler(MouseLeftButtonUpEvent,
                                     new MouseButtonEventHandler(sliderTimebar_MouseLeftButtonUp),
                                     true);
            sliderTimebar.AddHandler(MouseLeftButtonDownEvent,
                                     new MouseButtonEventHandler(sliderTimebar_MouseLeftButtonUp),
                                     true);

            advanceTooltipContainer.Loaded += advanceTooltipContainer_Loaded;
            Unloaded += TimeLineView_Unloaded;

            _timeConverter = new RelativeTicksToDateTimeConverter();
            _mouseOverTimer = new DispatcherTimer();
            _mouseOverTimer.Interval = TimeSpan.FromMilliseconds(TIMELINE_INFOPOPUP_DELAY_MILLISECONDS);
            _mouseOverTimer.Tick += (a, b) =>
                {

                    // Maps cursor X linearly onto the slider range: with Minimum 0, Maximum 1000
                    // and ActualWidth 200, each pixel is 5 ticks, so X = 40 gives 200.
                    double range = sliderTimebar.Maximum - sliderTimebar.Minimum;
                    double measuredOutStep = range / sliderTimebar.ActualWidth;
                    double scaledValue = measuredOutStep*(_currentCursorPositionInSlider.X);
                    double cuedTimeInTicks = Math.Round(scaledValue + sliderTimebar.Minimum, 0);
                    // One-shot: the timer stops on each tick, and only a later mouse move starts
                    // it again.
                    _mouseOverTimer.Stop();
                    _timeConverter.StartTime = Convert.ToInt64(sliderTimebar.Minimum); 
                    logTime.Text = _timeConverter.Convert(cuedTimeInTicks, null,null,null).ToString();
                    logTime.Tag = cuedTimeInTicks;
                    advanceTooltipContainer.Visibility = Visibility.Visible;
                    // Centres the popup horizontally on the cursor and lifts it by its own height
                    // plus 13 above the cursor.
                    Canvas.SetLeft(advanceTooltipContainer, _currentCursorPositionInTimeLineView.X - advanceTooltipContainer.ActualWidth / 2);
                    Canvas.SetTop(advanceTooltipContainer, _currentCursorPositionInTimeLineView.Y - (advanceTooltipContainer.ActualHeight +13));
                };
        }

        void TimeLineView_Unloaded(object sender, RoutedEventArgs e)
        {
            advanceTooltipContainer.Loaded -= advanceTooltipContainer_Loaded;
            Unloaded -= TimeLineView_Unloaded;
        }

        /// <summary>
        /// Hide the time line tooltip on Loaded event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void advanceTooltipContainer_Loaded(object sender, RoutedEventArgs e)
        {
            advanceTooltipContainer.Visibility = Visibility.Collapsed;
        }


        private void sliderTimebar_MouseMove(object sender, MouseEventArgs e)
        {
            // The popup is scheduled only while this toggle is checked, and any popup already
            // shown is hidden until the delay passes again.
            if (containsVitalsProxy.IsChecked.GetValueOrDefault() == true)
            {
                _currentCursorPositionInSlider = e.GetPosition((UIElement) sender);
                _currentCursorPositionInTimeLineView = e.GetPosition(this);
                advanceTooltipContainer.Visibility = Visibility.Collapsed;
                _mouseOverTimer.Start();
            }
        }

        private void sliderTimebar_MouseLeave(object sender, MouseEventArgs e)
        {
            _mouseOverTimer.Stop();
            advanceTooltipContainer.Visibility = Visibility.Collapsed;
        }

        private void sliderTimebar_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Clears Handled so the button event keeps routing to later listeners.
            e.Handled = false;
        }

        #endregion

        private void UpdateLayout(object sender, EventArgs e)
        {
            FrameworkElement p = (FrameworkElement)this.Parent;
            if (p != null) p.UpdateLayout();
        }

        private void MaxMinVitals_Completed(object sender, EventArgs e)
        {
            // DataContext must be a TimeLineViewModel, or this cast throws.
            var vm = (TimeLineViewModel) DataContext;
            vm.NotifyTimeLineLayoutChanged();
            UpdateLayout(this, null);
        }
    }
}
