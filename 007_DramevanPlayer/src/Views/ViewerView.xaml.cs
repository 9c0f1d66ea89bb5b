/*
 * Sets up the viewer control and applies the app's XAML language to it.
 */
using System.Windows.Controls;
using DramevanPlayer.Resources;

namespace DramevanPlayer.Views
{
    public partial class ViewerView : UserControl
    {
        public ViewerView()
        {
            InitializeComponent();
            AppResourcesManagerHelper.SetXamlLanguage(this);
        }
    }
}
