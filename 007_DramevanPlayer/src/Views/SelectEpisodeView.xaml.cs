/*
 * Dialog whose OK and Cancel buttons set DialogResult to true or false. Setting it closes the
 * ChildWindow and reports the choice to whoever opened it.
 */
using System.Windows;
using System.Windows.Controls;

namespace DramevanPlayer.Views
{
    public partial class SelectEpisodeView : ChildWindow
    {
        public SelectEpisodeView()
        {
            InitializeComponent();
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;

        }
    }
}
