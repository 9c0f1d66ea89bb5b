/*
 * Code-behind for the searching page. When built with the main window view model, it binds a
 * SearchingPage_VM. The parameterless constructor leaves DataContext unset.
 */
using System.Windows;
using System.Windows.Controls;
using LegacyContentConverter.ViewModel;

namespace LegacyContentConverter.Views
{
    /// <summary>
    /// Interaction logic for SearchingPage.xaml
    /// </summary>
    public partial class SearchingPage : UserControl
    {
        public SearchingPage()
        {
            InitializeComponent();
        }

        public SearchingPage(MainWindow_VM aParent)
        {
            InitializeComponent();

            DataContext = new LegacyContentConverter.ViewModel.SearchingPage_VM(aParent);
        }

        /// <summary>
        /// Any scroll change, including one from added content or from the user scrolling up, snaps
        /// the view back to the bottom. This keeps the newest lines visible.
        /// </summary>
        private void ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            ((ScrollViewer)sender).ScrollToBottom();
        }
    }
}
