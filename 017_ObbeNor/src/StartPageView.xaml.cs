using System.Windows;
using System.Windows.Controls;

namespace ObbeNor
{
    /// <summary>
    /// Interaction logic for StartPageView.xaml
    /// </summary>
    public partial class StartPageView : UserControl
    {
        /// <summary>
        /// Loads the XAML-defined content.
        /// </summary>
        public StartPageView()
        {
            InitializeComponent();
        }
    }
}
