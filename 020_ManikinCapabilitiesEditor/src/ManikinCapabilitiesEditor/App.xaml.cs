namespace ManikinCapabilitiesEditor {
    using System.Windows;
    
    
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application {
    }
}
