/*
 * Code-behind for the log view; its constructor only builds the element tree declared in XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace DramevanPlayer
{
    public partial class LogView
    {
        public LogView()
        {
            InitializeComponent();
        }
    }
}
