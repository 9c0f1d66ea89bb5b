/*
 * Window whose button handlers cast the DataContext back to the view model and call Load or Copy,
 * reporting a failed load in a message box.
 */
namespace
  ManikinCapabilitiesEditor
{
  using System.Windows;

  public partial class MainWindow : Window
  {
    public MainWindow()
    {
      this.InitializeComponent();

      // Both click handlers cast DataContext to this type, so assigning any other type makes their
      // clicks throw.
      this.DataContext = new CapabilitiesViewModel();
    }

    private void
    LoadButtonClick(
      object sender,
      RoutedEventArgs e )
    {
      var viewModel = (CapabilitiesViewModel)this.DataContext;
      var loaded = viewModel.Load();
      if ( !loaded )
      {
        MessageBox.Show( "No file was loaded." );
      }
    }

    private void
    CopyButtonClick(
      object sender,
      RoutedEventArgs e )
    {
      var viewModel = (CapabilitiesViewModel)this.DataContext;
      viewModel.Copy();
    }
  }
}
