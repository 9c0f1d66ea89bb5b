/*
 * Code-behind for the source-selection page. It binds a SelectSourcePage_VM and hides the edit
 * help text once the mouse enters it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LegacyContentConverter.ViewModel;

namespace LegacyContentConverter.Views
{
    /// <summary>
    /// Interaction logic for SelectSourcePage.xaml
    /// </summary>
    public partial class SelectSourcePage : UserControl
    {
        public SelectSourcePage(MainWindow_VM aParent)
        {
            this.InitializeComponent();

            this.DataContext = new LegacyContentConverter.ViewModel.SelectSourcePage_VM(aParent);
        }

        /// <summary>
        /// The text is hidden rather than collapsed, so the layout keeps its space. Nothing here
        /// makes it visible again.
        /// </summary>
        private void EditHelpText_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.EditHelpText.Visibility = System.Windows.Visibility.Hidden;
        }
    }
}
