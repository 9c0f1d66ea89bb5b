using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace DramevanPlayer.Test
{
    /// <summary>
    /// Shell live test screen for live streaming
    /// </summary>
    public partial class ShellLiveView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ShellLiveView" /> class.
        /// </summary>
        public ShellLiveView()
        {
        }
    }
}
