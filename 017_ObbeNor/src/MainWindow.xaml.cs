using System.Windows;

namespace ObbeNor
{
    /// <summary>The wizard's window: it shows the current step of its MainViewModel, started once when the window is loaded.</summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            var model = new MainViewModel();
            DataContext = model;
            RoutedEventHandler start = null;
            start = (sender, e) =>
            {
                Loaded -= start;
                model.Start();
            };
            Loaded += start;
            Closed += (sender, e) => model.Stop();
        }
    }
}
