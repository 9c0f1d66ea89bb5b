using System.Windows.Controls;

namespace DramevanPlayer.Views
{
    /// <summary>The view of the debrief shell (DebriefViewModel); its parts are composed by name.</summary>
    public partial class DebriefView : UserControl
    {
        public DebriefView()
        {
            InitializeComponent();
        }
    }
}
