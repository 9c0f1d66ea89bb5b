using System.Windows;

namespace LegacyContentConverter.Views
{
    /// <summary>The wizard's window: the header, the current page, the logo and tag line.</summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            DataContext = new ViewModel.MainWindow_VM();
        }
    }
}
