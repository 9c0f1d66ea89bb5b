/*
 * Code-behind for a user control that only loads its XAML-defined layout.
 */
using System.Windows.Controls;

namespace DramevanPlayer.Views
{
    public partial class ScenarioEventListView : UserControl
    {
        public ScenarioEventListView()
        {
            InitializeComponent();
        }
    }
}
