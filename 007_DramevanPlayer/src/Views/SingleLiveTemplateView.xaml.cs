/*
 * Loads the markup for a view whose layout is defined entirely in XAML.
 */
using System.Windows.Controls;

namespace DramevanPlayer.Views
{
    public partial class SingleLiveTemplateView : UserControl
    {
        public SingleLiveTemplateView()
        {
            this.InitializeComponent();
        }
    }
}
