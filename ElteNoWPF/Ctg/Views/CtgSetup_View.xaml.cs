/*
 * Code-behind of the simulation setup: adding hands the preset selected in the nested libraries
 * view to CtgSetup_VM.
 */
using System.Windows;
using System.Windows.Controls;
using Zalrevel.ScenarioFileLib;

namespace ElteNoWPF.Ctg.Views
{
    /// <summary>The preset libraries, the patterns chosen for the simulation and its baselines.</summary>
    public partial class CtgSetup_View : UserControl
    {
        public CtgSetup_View()
        {
            InitializeComponent();
        }

        private CtgSetup_VM ViewModel { get { return (CtgSetup_VM)DataContext; } }

        private void AddToSetup_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.AddToSetup(libraries.SelectedPreset);
        }

        private void RemoveFromSetup_Click(object sender, RoutedEventArgs e)
        {
            // The selection is taken straight out of the selected setup's patterns; a null
            // selection leaves them unchanged.
            ViewModel.SelectedSetup.Patterns.Remove(setup.SelectedItem as CtgPatternType);
        }
    }
}
