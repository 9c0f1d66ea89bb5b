using System.Windows.Controls;

namespace ObbeNor
{
    /// <summary>The LinkBox Wi-Fi step's view.</summary>
    public partial class SimPadWifiView : UserControl
    {
        public SimPadWifiView()
        {
            InitializeComponent();
        }
    }
}
