/*
 * Only loads the compiled XAML layout; the view holds no logic.
 */
using System.Windows.Controls;

namespace ObbeNor
{
    /// <summary>The device step's view.</summary>
    public partial class SimPadView : UserControl
    {
        public SimPadView()
        {
            InitializeComponent();
        }
    }
}
