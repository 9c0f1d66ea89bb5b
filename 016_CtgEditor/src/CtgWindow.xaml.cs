/*
 * A window whose XAML holds both the setup and preset-management views; it optionally overrides
 * its size and position at construction.
 */
using ElteNoWPF.Ctg;
using System.Windows;
using System.Windows.Controls;

namespace CtgEditor
{
    /// <summary>
    /// Interaction logic for CtgWindow.xaml
    /// </summary>
    public partial class CtgWindow : Window
    {
        /// <summary>
        /// Only values above zero are applied, so -1 or 0 keep the XAML defaults. A Left or Top of
        /// exactly 0 is ignored as well.
        /// </summary>
        public CtgWindow(double _Height = 0, double _Width = 0, double _Left = 0, double _Top = 0)
        {
            InitializeComponent();

            if (_Height > 0)
            {
                Height = _Height;
            }
            if (_Width > 0)
            {
                Width = _Width;
            }
            if (_Left > 0)
            {
                Left = _Left;
            }
            if (_Top > 0)
            {
                Top = _Top;
            }
        }

    }
}
