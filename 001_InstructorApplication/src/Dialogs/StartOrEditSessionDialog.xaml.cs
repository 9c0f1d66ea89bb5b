/*
 * Shows a window at given screen coordinates that lets the instructor start or resume the
 * simulation. The constructor binds the shared "Pause Simulation" parameter with a change
 * callback, and the window closes itself whenever that value becomes false. Start publishes
 * StartOrResume on the messenger before closing. Each close path then brings the current process
 * back to the foreground.
 */
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;
using NetParamLibCS;
using UnifiedTools;
using ZalrevelUtil;
using NetClientLib;

namespace InstructorApplication.Dialogs
{
    /// <summary>
    /// Interaction logic for StartOrEditSessionDialog.xaml
    /// </summary>
    public partial class StartOrEditSessionDialog : Window
    {
        public StartOrEditSessionDialog(int left, int top, int w, int h)
        {
            InitializeComponent();

            try
            {
                Owner = Application.Current.MainWindow;

                Left = (double)left;
                Top = (double)top;
                Width = (double)w;
                Height = (double)h;

                // Set around the binding so that a callback raised during Assign cannot close the
                // window from inside the constructor.
                this.skipClosing = true;
                ParameterLib.Assign(out paused, "Pause Simulation", StartPauseChanged);
                this.skipClosing = false;
            }
            catch
            {
            }
        }
        private ParameterDocEventBool paused;
        private bool skipClosing;

        #region Event Handlers

        private void StartPauseChanged()
        {
            try
            {
                // Only a change to unpaused closes the dialog; becoming paused leaves it open.
                if (!paused.paramValue)
                {
                    if (!this.skipClosing)
                    {
                        Close();
                        WindowHelper.ForceAppForeground(Process.GetCurrentProcess());
                    }
                }
            }
            catch
            {
            }
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
            WindowHelper.ForceAppForeground(Process.GetCurrentProcess());
        }

        private void Start_Click(object sender, RoutedEventArgs e)
        {
            Messenger.Publish(EventEnum.StartOrResume);
            Close();
            WindowHelper.ForceAppForeground(Process.GetCurrentProcess());
        }

        #endregion Event Handlers

    }
}
