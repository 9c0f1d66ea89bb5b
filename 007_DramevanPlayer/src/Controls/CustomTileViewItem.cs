using System;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Caliburn.Micro;
using Telerik.Windows.Controls;
using DramevanPlayer.Messages;
using System.Windows;

namespace DramevanPlayer.Controls
{
    /// <summary>
    /// Represents a custom implementation of RadTileViewItem.
    /// </summary>
    public class CustomTileViewItem : RadTileViewItem
    {
        #region Dependency Properties

        /// <summary>
        /// Represents the 'FullScreenButtonVisibility' dependency property.
        /// </summary>
        public static readonly DependencyProperty FullScreenButtonVisibilityProperty =
            DependencyProperty.Register("FullScreenButtonVisibility", typeof(Visibility), typeof(CustomTileViewItem), new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Represents the 'MaximizeButton' dependency property.
        /// </summary>
        public static readonly DependencyProperty MaximizeButtonProperty =
            DependencyProperty.Register("MaximizeButton", typeof(Visibility), typeof(CustomTileViewItem), new PropertyMetadata(Visibility.Visible));

        #endregion Dependency Properties

        #region Fields

        /// <summary>
        /// Indicates whether the current item is IsFullScreen or not.
        /// </summary>
        private bool _isFullScreen;

        /// <summary>
        /// The orignal visibility of the maximize button. Used when toggling fullscreen because we need to remove the maximize button from the tileviewitem
        /// </summary>
        private Visibility? _originalMaximizeButtonVisibilityValue;

        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="CustomTileViewItem" /> class.
        /// </summary>
        public CustomTileViewItem()
        {

            this.DefaultStyleKey = typeof(CustomTileViewItem);
            this.SizeChanged += CustomTileViewItem_SizeChanged;
            this.Unloaded += CustomTileViewItem_Unloaded;

            // Registered in every constructor, so each new instance adds another class-level
            // binding for the same command.
            CommandManager.RegisterClassCommandBinding(typeof(CustomTileViewItem), new CommandBinding(CustomTileViewCommands.ToggleTileFullscreenState, OnToggleFullscreenStateChanged));

            this._isFullScreen = false;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Get or sets if maximized button is visible or not.
        /// </summary>
        public Visibility FullScreenButtonVisibility
        {
            get { return (Visibility)GetValue(FullScreenButtonVisibilityProperty); }
            set { SetValue(FullScreenButtonVisibilityProperty, value); }
        }

        /// <summary>
        /// Gets or sets MaximizeButton
        /// </summary>
        public Visibility MaximizeButton
        {
            get { return (Visibility)GetValue(MaximizeButtonProperty); }
            set { SetValue(MaximizeButtonProperty, value); }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Toggles the fullscreen state
        /// </summary>
        public void ToggleTileFullscreenState()
        {
            // A direct cast, so a parent that is not a CustomTileView throws. A null parent is
            // tolerated: only the local flag and the button change.
            CustomTileView tileviewitem = (CustomTileView)this.ParentTileView;

            if (_isFullScreen)
            {
                if (tileviewitem != null)
                {
                    tileviewitem.ResetFromFullScreen();
                }

                _isFullScreen = false;
            }
            else
            {
                if (tileviewitem != null)
                {
                    tileviewitem.SetAsFullScreen(this);
                }

                _isFullScreen = true;
            }

            // Both calls run after the flag flips, so the message and the button reflect the new
            // state.
            SendVideoMaximizedStatus();
            HandleMaximixeButtonOnFullScreen();
        }

        /// <summary>
        /// Returns the UI position of the Canvas
        /// Uses it to know if item is directly added to the canvas
        /// </summary>
        /// <returns>The point with relevant X and Y coordinates</returns>
        public Point TryGetUIPosition()
        {
            Point topleft;
            GeneralTransform transform;

            try
            {
                // Throws if Parent is not a UIElement, or if the two elements share no visual
                // tree. Both cases fall back to (0,0).
                transform = this.TransformToVisual((UIElement)this.Parent);
                topleft = transform.Transform(new Point(0, 0));

                return topleft;
            }

            catch (Exception)
            {
                return new Point(0, 0);
            }
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Called before the MouseEnter event occurs.
        /// </summary>
        /// <param name="e">The MouseEventArgs instance containing the event data</param>
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            // The visual state is set after base handling, so the template's MouseOver state is
            // applied last.
            VisualStateManager.GoToState(this, "MouseOver", false);
        }

        /// <summary>
        /// Called before the MouseLeave event occurs.
        /// </summary>
        /// <param name="e">The MouseEventArgs instance containing the event data</param>
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            VisualStateManager.GoToState(this, "MouseNotOver", false);
        }
        #endregion
        #region Helper methods

        /// <summary>
        /// Called on 'ToggleTileFullscreenState' command
        /// </summary>
        private static void OnToggleFullscreenStateChanged(object sender, ExecutedRoutedEventArgs e)
        {
            // Class bindings can route the command with a sender that is not this type. Such calls
            // are ignored.
            CustomTileViewItem item = sender as CustomTileViewItem;
            if (item == null)
            {
                return;
            }
            item.ToggleTileFullscreenState();
        }

        private void CustomTileViewItem_SizeChanged(object sender, SizeChangedEventArgs e)
        {
        }

        private void CustomTileViewItem_Unloaded(object sender, RoutedEventArgs e)
        {
            SizeChanged -= CustomTileViewItem_SizeChanged;
            Unloaded -= CustomTileViewItem_Unloaded;
        }

        private void HandleMaximixeButtonOnFullScreen()
        {
            //We need to set the first value (hence the null check) as the _originalMaximizeButtonVisibilityValue cannot be set as a object initializer, since it's not a constant value
            if (!_originalMaximizeButtonVisibilityValue.HasValue)
            {
                // Captured on the first toggle only, which is always the switch into full screen.
                // A later change to MaximizeButton made outside this class is overwritten on exit.
                _originalMaximizeButtonVisibilityValue = this.MaximizeButton;
            }

            //If the item is in fullscreen mode, we cannot toggle fullscreen -> Remove the button
            if (this._isFullScreen)
            {
                // Hidden while full screen, so the tile cannot be maximized through the normal
                // button in that state.
                this.MaximizeButton = Visibility.Collapsed;
            }
            //Else set it back to the orignal visibility value
            else
            {
               this.MaximizeButton = _originalMaximizeButtonVisibilityValue.Value;
            }
        }

        /// <summary>
        /// Publishes message with the status of whether this item is currently maximized/fullscreened or not
        /// </summary>
        private void SendVideoMaximizedStatus()
        {
            // Resolved through the Caliburn.Micro IoC on each toggle. If nothing is registered, no
            // message is published.
            IEventAggregator events = IoC.Get<IEventAggregator>();
            if (events != null)
            {
                events.Publish(new VideoMaximizedStatusMessage() { IsMaximized = _isFullScreen });
            }
        }
        #endregion
    }
}
