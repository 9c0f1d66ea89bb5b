/*
 * Sets the tile view's minimized column width each time this view is resized, dividing the
 * application width among all tiles but one. Handlers are attached in the constructor, removed on
 * Unloaded, and re-attached by Loaded only after an unload.
 */
namespace DramevanPlayer.Views
{
    using System.Windows;
    using System.Windows.Controls;
    public partial class SingleStackedTemplateView : UserControl
    {
        public SingleStackedTemplateView()
        {
            this.InitializeComponent();
            this.Loaded += SingleStackedTemplateView_Loaded;
            this.Unloaded += SingleStackedTemplateView_Unloaded;
            this.SizeChanged += SingleStackedTemplateView_SizeChanged;
        }

        private void SingleStackedTemplateView_Unloaded(object sender, RoutedEventArgs e)
        {
            this.Unloaded -= SingleStackedTemplateView_Unloaded;
            this.SizeChanged -= SingleStackedTemplateView_SizeChanged;
            _handlersDetached = true;
        }

        private bool _handlersDetached;

        private void SingleStackedTemplateView_Loaded(object sender, RoutedEventArgs e)
        {
            if (!_handlersDetached)
            {
                return;
            }
            _handlersDetached = false;
            this.Unloaded += SingleStackedTemplateView_Unloaded;
            this.SizeChanged += SingleStackedTemplateView_SizeChanged;
        }

        private void SingleStackedTemplateView_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            SetMinimizedColumnWidth();
        }

        private void SetMinimizedColumnWidth()
        {
            var itemsCount = this.tileView.Items.Count;
            // The width comes from App.Size, not from this view, and is divided by the item count
            // minus one; a width of 1920 with four items gives each minimized column 640 px.
            this.tileView.MinimizedColumnWidth = new GridLength(App.Size.Width / (itemsCount - 1),
                GridUnitType.Pixel);
        }
    }
}
