/*
 * Only loads its XAML; no handlers or state are defined in code.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Telerik.Windows.Controls;

namespace DramevanPlayer.Views
{
    public partial class SplitHorizontalTemplateView : UserControl
    {
        public SplitHorizontalTemplateView()
        {
            // Required to initialize variables
            InitializeComponent();
        }
    }
}
