/*
 * Code-behind of the preset manager. Its buttons hand the preset selected in the presets list to
 * the CtgLibraries_VM in DataContext, and OK and Cancel close the view through that view model,
 * with OK passing false and Cancel passing true.
 */
using System.Windows;
using System.Windows.Controls;
using Zalrevel.ScenarioFileLib;

namespace ElteNoWPF.Ctg
{
    /// <summary>The preset libraries, the chosen library's presets and the chosen preset's values.</summary>
    public partial class CtgManagePresets_View : UserControl
    {
        public CtgManagePresets_View()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The DataContext is cast on every read, so it must be a CtgLibraries_VM before any button
        /// is clicked.
        /// </summary>
        private CtgLibraries_VM ViewModel { get { return (CtgLibraries_VM)DataContext; } }

        /// <summary>
        /// This is null when nothing is selected; the add and remove handlers pass that null on
        /// unchanged.
        /// </summary>
        internal CtgPatternType SelectedPreset { get { return presets.SelectedItem as CtgPatternType; } }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.Close(false);
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.Close(true);
        }

        private void AddToLocal_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.AddToLocal(SelectedPreset);
        }

        private void RemoveFromLocal_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.RemoveFromLocal(SelectedPreset);
        }
    }
}
