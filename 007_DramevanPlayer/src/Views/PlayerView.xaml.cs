/*
 * Code-behind that couples a player view to its IPlayerViewModel. On load it hands the view to the
 * view model and subscribes to the player-loaded and decoupling events. In response it shows the
 * live image or clears the media container. On unload it removes those subscriptions and clears
 * the media content, unless _preventUnloadMediaContainer asks for that single unload to be
 * skipped.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using DramevanPlayer.ViewModels.Interfaces;

namespace DramevanPlayer.Views
{
    public partial class PlayerView : UserControl
    {
        #region Generic methods

        public PlayerView()
        {
            InitializeComponent();
            Unloaded += PlayerView_Unloaded;
            Loaded += PlayerView_Loaded;
        }

        #endregion

        /// <summary>
        /// Set from DataContext on load and kept so the unload handler can unsubscribe from the
        /// same instance.
        /// </summary>
        private IPlayerViewModel _genericViewModel;
        /// <summary>
        /// Used when for example navigating to a player view containing graphics not yet loaded. Without this it was very slow to render.
        /// </summary>
        public bool _preventUnloadMediaContainer;

        #region Event handlers

        void PlayerView_Loaded(object sender, RoutedEventArgs e)
        {
            // Without a DataContext there is no view model to couple, so no subscriptions are
            // made.
            if (DataContext == null)
                return;

            _genericViewModel = (IPlayerViewModel) DataContext;

            // This enables custom behavior for coupling the ViewModel with the View.
            if(_genericViewModel != null)
            {
                _genericViewModel.CustomOnViewLoaded(this);
                _genericViewModel.OnPlayerLoaded += _genericViewModel_OnPlayerLoaded;
                _genericViewModel.OnPlayerDecoupling += _genericViewModel_OnPlayerDecoupling;
            }
        }

        void _genericViewModel_OnPlayerDecoupling(object sender, EventArgs e)
        {
            MediaContainer.Content = null;
        }

        void _genericViewModel_OnPlayerLoaded(object sender, EventArgs e)
        {
            // BeginInvoke queues the assignment on the UI dispatcher, so the image source is set
            // on the UI thread whichever thread raised the event.
            Deployment.Current.Dispatcher.BeginInvoke(() => MediaImage.Source = _genericViewModel.LiveImage);
        }

        /// <summary>
        /// Avoiding unwanted memory leaks and stuff
        /// </summary>
        void PlayerView_Unloaded(object sender, RoutedEventArgs e)
        {
            // The flag covers one unload only. It is cleared and the method returns, leaving the
            // subscriptions and media content in place.
            if(_preventUnloadMediaContainer)
            {
                _preventUnloadMediaContainer = false;
                return;
            }

            // After this runs, later Loaded events no longer reach PlayerView_Loaded.
            Unloaded -= PlayerView_Unloaded;
            Loaded -= PlayerView_Loaded;

            if (_genericViewModel != null)
            {
                _genericViewModel.OnPlayerLoaded -= _genericViewModel_OnPlayerLoaded;
                _genericViewModel.OnPlayerDecoupling -= _genericViewModel_OnPlayerDecoupling;
            }

            MediaContainer.Content = null;
        }

        #endregion
    }
}
