using System.Windows.Controls;

namespace ObbeNor
{
    /// <summary>
    /// Interaction logic for SimPadAboutView.xaml
    /// </summary>
    public partial class SimPadAboutView : UserControl
    {
        /// <summary>
        /// This view has no logic of its own and only loads its XAML.
        /// </summary>
        public SimPadAboutView()
        {
            InitializeComponent();
        }
    }
}
