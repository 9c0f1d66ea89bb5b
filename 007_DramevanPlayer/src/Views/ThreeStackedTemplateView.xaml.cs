/*
 * Loads the markup for a view whose layout is entirely in XAML.
 */
namespace DramevanPlayer.Views
{
    using System.Windows.Controls;
    public partial class ThreeStackedTemplateView : UserControl
    {
        public ThreeStackedTemplateView()
        {
            this.InitializeComponent();
        }
    }
}
