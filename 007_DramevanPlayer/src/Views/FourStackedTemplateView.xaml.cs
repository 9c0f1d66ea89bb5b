/*
 * Only loads its XAML; the view defines no behavior of its own in code.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Telerik.Windows.Controls;
using DramevanPlayer.Controls;
using DramevanPlayer.ViewModels;
using DramevanPlayer.Helpers;
using Telerik.Windows.Controls.TileView;

namespace DramevanPlayer.Views
{
    public partial class FourStackedTemplateView : UserControl
    {
        public FourStackedTemplateView()
        {
            // Required to initialize variables
            InitializeComponent();
        }
    }
}
