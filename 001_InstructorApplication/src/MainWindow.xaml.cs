/*
 * Hosts the docking layout and keeps the main view model told where the window's content sits on
 * screen. After the window loads, it loads the saved settings and records itself as
 * Util.MainWindow. From then on, every move, state change or resize, and every WinForms pane being
 * initialized, reports the content grid's screen origin and size through MainViewModel.OnResize.
 */
using NetClientLib;
using System;
using System.Windows;
using System.Windows.Controls;
using Xceed.Wpf.AvalonDock.Layout;
using Global;
using UnifiedTools;
using System.Windows.Controls.Primitives;
using System.Drawing;
using ElteNo;
using System.Windows.Forms.Integration;
using System.Windows.Forms;
using System.Windows.Interop;
using NetDataLib;
using UnifiedLogLib;
using SapsCommonResources;
using ElteNoWPF.Dialogs;
using Zalrevel;
using ZalrevelUtil;
using Zalrevel.SerialConfig;

namespace InstructorApplication
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// The Loaded handler is wired here so settings and the Util.MainWindow registration happen
        /// only once the visual tree exists.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            Loaded += MainWindow_Loaded;
        }

        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            Global.MainWindowLib.LoadSettings();
            Util.MainWindow = this;
        }

        /// <summary>
        /// Exposes the window's docking manager so other code can reach the docked panes.
        /// </summary>
        public Xceed.Wpf.AvalonDock.DockingManager DockingManager => dockManager;

        // If pane is containing Windows.Forms control and needs initialization for bug fix
        private void WinFormsPane_Initialized(object sender, EventArgs e)
        {
            // The pane's view model arrives as the host's DataContext, and its Control becomes the
            // hosted child once the host is initialized.
            var host = sender as System.Windows.Forms.Integration.WindowsFormsHost;
            var pane = (sender as FrameworkElement).DataContext as IWinFormsPane;
            host.Child = pane.Control;

            // Make sure the WinForms Control doesn't try to overlap the window edge 
            Window_LocationChanged(null, null);
        }

        private void Window_LocationChanged(object sender, EventArgs e)
        {
            // Until MainWindow_Loaded has set Util.MainWindow, geometry reports are skipped, so
            // resize events raised before loading never reach the view model.
            if (Util.MainWindow != this) return;

            try
            {
                // Sizes are truncated to whole numbers, for example a 1280.6 by 720.4 grid is
                // reported as 1280 by 720.
                int widthPixelValue = (int)((this.Content as Grid).RenderSize.Width);
                int heightPixelValue = (int)((this.Content as Grid).RenderSize.Height);

                // Taking the grid's top-left corner gives the content origin rather than the outer
                // window frame.
                System.Windows.Point location = (this.Content as Grid).PointToScreen(new System.Windows.Point(0, 0));
                int locationX = (int)location.X;
                int locationY = (int)location.Y;

                MainViewModel viewModel = this.DataContext as MainViewModel;
                viewModel.OnResize(locationX, locationY, widthPixelValue, heightPixelValue);
            }
            catch
            {
                // Any failure, such as the content not being a Grid or the DataContext not being a
                // MainViewModel, silently skips this report.
                return;
            }
        }

        /// <summary>
        /// Maximizing, minimizing and resizing all reuse the same report.
        /// </summary>
        private void Window_StateChanged(object sender, EventArgs e)
        {
            Window_LocationChanged(sender, null);
        }

        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            Window_LocationChanged(sender, null);
        }
    }
}
