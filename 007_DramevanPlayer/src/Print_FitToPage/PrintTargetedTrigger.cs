/*
 * Prints a result view as a single page when the trigger fires or Execute is called. Execute wires
 * BeginPrint, PrintPage and EndPrint on a new PrintDocument. BeginPrint overlays a "Printing..."
 * panel in the target's parent Grid, PrintPage supplies an image of the view from
 * BLSResultView.PrintScheduler, and EndPrint removes the panel and clears the target's
 * RenderTransform. The overlay and its Grid are held in fields between BeginPrint and EndPrint.
 */
namespace Print_FitToPage
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Printing;
    using System.Windows.Interactivity;
    using DramevanPlayer.Views;
    using DramevanPlayer.Helpers;

    public class PrintTargetedTrigger : TargetedTriggerAction<FrameworkElement>
    {
        private Grid _parentGrid;
        private Border _border;

        private PrintTargetedTrigger()
        {
        }

        private static PrintTargetedTrigger instance;
        /// <summary>
        /// A lazily created single instance; the private constructor keeps other code from creating
        /// more.
        /// </summary>
        public static PrintTargetedTrigger PrintTargetedTriggerInst
        {
            get
            {
                if (instance == null)
                {
                    instance = new PrintTargetedTrigger();
                }

                return instance;
            }
        }

        protected override void Invoke(object parameter)
        {
            Execute();
        }

        public void Execute()
        {
            // Target must be set even though the printed content comes from the scheduler image,
            // because BeginPrint and EndPrint both use it.
            if (Target == null)
            {
                throw new NullReferenceException("The target object is null.");
            }

            // Create a new print document. 
            PrintDocument pd = new PrintDocument();

            // Add the print page event handler to the document.   
            pd.PrintPage += new EventHandler<PrintPageEventArgs>(pd_PrintPage);
            pd.BeginPrint += new EventHandler<BeginPrintEventArgs>(pd_BeginPrint);
            pd.EndPrint += new EventHandler<EndPrintEventArgs>(pd_EndPrint);

            try
            {
                // "Result Screen" is the document name given to the print job. Exceptions from
                // Print are logged and not rethrown, so the caller gets no error.
                pd.Print("Result Screen");
            }
            catch (Exception ex)
            {
                LoggerManager.LogException(ex);
            }
        }

        private void pd_BeginPrint(object sender, BeginPrintEventArgs e)
        {
            // The overlay is added only when the target sits directly in a Grid; otherwise no
            // panel is created and EndPrint has nothing to remove.
            if (Target.Parent is Grid)
            {
                _parentGrid = (Grid)Target.Parent;
                _border = new Border();
                _border.BorderBrush = new SolidColorBrush(Colors.Black);
                _border.BorderThickness = new Thickness(1.0);
                _border.Background = new SolidColorBrush(Colors.LightGray);
                _border.Child = new TextBlock() { Text = "Printing...", HorizontalAlignment = System.Windows.HorizontalAlignment.Center, VerticalAlignment = System.Windows.VerticalAlignment.Center };
                _parentGrid.Children.Add(_border);
            }
        }

        private void pd_EndPrint(object sender, EndPrintEventArgs e)
        {
            Target.RenderTransform = null;
            if (_border != null)
            {
                if (_parentGrid.Children.Contains(_border))
                {
                    _parentGrid.Children.Remove(_border);
                }

                _border = null;
            }

            _parentGrid = null;
        }

        void pd_PrintPage(object sender, PrintPageEventArgs e)
        {
            // Uniform stretch scales the image to fit the printable area while keeping its aspect
            // ratio; HasMorePages is not set, so one page is printed.
            e.PageVisual = new Image() { Stretch = Stretch.Uniform, Source = BLSResultView.PrintScheduler.GetViewImage() };
        }
    }
}
