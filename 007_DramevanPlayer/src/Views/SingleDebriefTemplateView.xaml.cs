/*
 * Keeps the tile view's maximum width in step with its fullscreen state. OnFullScreenChanged
 * records the state, and every layout pass passes it to StackedHelper.SetMaxTileViewWidth.
 * Unloaded detaches those handlers and sets _handlersDetached. The Loaded handler stays attached,
 * so a later load can reattach them.
 */
using System.Windows;
using System.Windows.Controls;
using DramevanPlayer.Controls;
using DramevanPlayer.Helpers;

namespace DramevanPlayer.Views
{
    public partial class SingleDebriefTemplateView : UserControl
    {
        /// <summary>
        /// Last state reported by OnFullScreenChanged. It is false until the first such event.
        /// </summary>
        private bool _isFullscreen;
        private object _lockObject = new object();

        public SingleDebriefTemplateView()
        {
            InitializeComponent();

            Loaded += SingleDebriefTemplateView_Loaded;
            Unloaded += SingleDebriefTemplateView_Unloaded;
            tileView.LayoutUpdated += tileView_LayoutUpdated;
            tileView.OnFullScreenChanged += tileView_OnFullScreenChanged;
        }

        private void SingleDebriefTemplateView_Unloaded(object sender, RoutedEventArgs e)
        {
            Unloaded -= SingleDebriefTemplateView_Unloaded;
            tileView.LayoutUpdated -= tileView_LayoutUpdated;
            tileView.OnFullScreenChanged -= tileView_OnFullScreenChanged;
            _handlersDetached = true;
        }

        /// <summary>
        /// True only between an unload and the next load. The constructor has already attached the
        /// handlers, so the first Loaded after construction finds this false and adds nothing.
        /// </summary>
        private bool _handlersDetached;

        private void SingleDebriefTemplateView_Loaded(object sender, RoutedEventArgs e)
        {
            if (!_handlersDetached)
            {
                return;
            }
            _handlersDetached = false;
            Unloaded += SingleDebriefTemplateView_Unloaded;
            tileView.LayoutUpdated += tileView_LayoutUpdated;
            tileView.OnFullScreenChanged += tileView_OnFullScreenChanged;
        }

        private void tileView_OnFullScreenChanged(object sender, FullScreenArgs e)
        {
            _isFullscreen = e.IsFullscreen;
        }

        private void tileView_LayoutUpdated(object sender, System.EventArgs e)
        {
            // ReSharper disable InconsistentlySynchronizedField
            lock(_lockObject)
            {
                // This runs on every layout pass, so a change of fullscreen state takes effect at
                // the next layout.
                StackedHelper.SetMaxTileViewWidth(tileView,_isFullscreen);
            }
            // ReSharper restore InconsistentlySynchronizedField
        }
    }
}
