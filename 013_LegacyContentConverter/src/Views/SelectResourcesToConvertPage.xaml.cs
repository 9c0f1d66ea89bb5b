/*
 * Code-behind for the page that chooses resources to convert. It binds a
 * SelectResourcesToConvertPage_VM to the main window view model and handles mouse-wheel scrolling
 * itself in the page's ScrollViewer.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LegacyContentConverter.ViewModel;

namespace LegacyContentConverter.Views
{
    /// <summary>
    /// Interaction logic for SelectResourcesToConvertPage.xaml
    /// </summary>
    public partial class SelectResourcesToConvertPage : UserControl
    {
        public SelectResourcesToConvertPage(MainWindow_VM aParent)
        {
            this.InitializeComponent();

            this.DataContext = new LegacyContentConverter.ViewModel.SelectResourcesToConvertPage_VM(aParent);
        }

        /// <summary>
        /// Scrolls by the raw wheel delta, where rolling away from the user is positive. For
        /// example, offset 300 with Delta 120 becomes 180. Marking the preview event handled stops
        /// the bubbling wheel event, so controls inside do not scroll as well.
        /// </summary>
        private void ScrollViewer_PreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            if (sender is ScrollViewer)
            {
                ScrollViewer scrollviewer_sender = (ScrollViewer)sender;

                scrollviewer_sender.ScrollToVerticalOffset(scrollviewer_sender.VerticalOffset - e.Delta);

                e.Handled = true;
            }
        }
    }
}
