/*
 * A WPF window behind ITextInputDialog whose properties read and write its named controls
 * directly: the question, the two button captions and the input box. Callers get it from Create
 * and set the texts; when it is shown with ShowDialog, Ok_Click's DialogResult of true closes it
 * so that Input can be read.
 */
using System.Drawing;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace InstructorApplication.Dialogs
{
    /// <summary>Asks the user for a text (e.g. the name of a layout).</summary>
    public partial class TextInputDialog : Window, ITextInputDialog
    {
        private Icon icon;

        public TextInputDialog()
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
            // Focus waits for Loaded, when the input box is in the shown window and can take it.
            Loaded += (s, e) => input.Focus();
        }

        public static ITextInputDialog Create()
        {
            return new TextInputDialog();
        }

        public string Question
        {
            get { return question.Text; }
            set { question.Text = value; }
        }

        public string Ok
        {
            get { return (string)ok.Content; }
            set { ok.Content = value; }
        }

        public string Cancel
        {
            get { return (string)cancel.Content; }
            set { cancel.Content = value; }
        }

        public string Input
        {
            get { return input.Text; }
            set { input.Text = value; }
        }

        Icon ITextInputDialog.Icon
        {
            get { return icon; }
            set
            {
                icon = value;
                // The GDI icon is kept for the getter, while the window gets a bitmap of the whole
                // icon; null clears both.
                Icon = value == null ? null : Imaging.CreateBitmapSourceFromHIcon(value.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            }
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
