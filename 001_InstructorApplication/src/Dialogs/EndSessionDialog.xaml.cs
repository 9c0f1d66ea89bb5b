using System.Windows;

namespace InstructorApplication.Dialogs
{
    /// <summary>Confirms to the instructor that the session has ended.</summary>
    public partial class EndSessionDialog : Window
    {
        public EndSessionDialog()
        {
            InitializeComponent();
            if (Application.Current != null && Application.Current.MainWindow != this && Application.Current.MainWindow.IsVisible)
                Owner = Application.Current.MainWindow;
        }
    }
}
