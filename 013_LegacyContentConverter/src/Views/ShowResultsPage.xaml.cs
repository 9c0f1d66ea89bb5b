/*
 * Code-behind for the results page. It binds a ShowResultsPage_VM and replaces the ScrollViewer's
 * own wheel handling with a direct offset change.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LegacyContentConverter.ViewModel;

namespace LegacyContentConverter.Views
{
    /// <summary>
    /// Interaction logic for ShowResultsPage.xaml
    /// </summary>
    public partial class ShowResultsPage : UserControl
    {
        public ShowResultsPage(MainWindow_VM aParent)
        {
            this.InitializeComponent();

            this.DataContext = new LegacyContentConverter.ViewModel.ShowResultsPage_VM(aParent);
        }

        /// <summary>
        /// The offset moves by the full wheel delta per event, typically 120 units per notch.
        /// Setting Handled stops inner controls from also acting on the wheel.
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
