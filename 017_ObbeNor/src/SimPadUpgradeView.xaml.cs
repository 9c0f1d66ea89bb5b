/*
 * Code-behind for the upgrade view; it only loads its XAML layout.
 */
using System.Windows.Controls;

namespace ObbeNor
{
	public partial class SimPadUpgradeView : UserControl
	{
		public SimPadUpgradeView()
		{
			InitializeComponent();
		}
	}
}
