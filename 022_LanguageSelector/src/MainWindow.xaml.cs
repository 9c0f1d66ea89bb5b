/*
 * Creates the view model as the window's data context and keeps it in step with the
 * per-application combo boxes and the common one.
 */
using System.Windows;
using System.Windows.Controls;
using UnifiedTranslation;

namespace LanguageSelector
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            this.DataContext = new LanguageSelectorViewModel();
        }

        /// <summary>
        /// Each row's data context is its entry, so the newly picked item becomes that entry's
        /// selection.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                (((sender as FrameworkElement).DataContext) as LanguageSelectionManager.LanguageSelectionEntry).SelectedLanguage = e.AddedItems[0] as LanguageSelectionManager.LanguageItem;
            }
        }

        /// <summary>
        /// Static guard: resetting the data context below can raise this event again, and the
        /// nested call then returns at once.
        /// </summary>
        private static bool loopStop = false;
        private void ComboBoxAll_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (loopStop) return;

            loopStop = true;

            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                (this.DataContext as LanguageSelectorViewModel).SelectAllChanged();
                // Setting the context to null and back makes all bindings reread the view model,
                // which raises no change notifications.
                object tempContext = this.DataContext;
                this.DataContext = null;
                this.DataContext = tempContext;
            }
            loopStop = false;
            
        }

        /// <summary>
        /// Clears any cell selection right away.
        /// </summary>
        private void DataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            (sender as DataGrid).UnselectAllCells();
        }

    }
}
