/*
 * A modal message window with a title, two text lines, an optional system icon and up to three
 * buttons. It binds to itself, so the XAML reads Text, Text2, Buttons and IconImage directly. When
 * a button is clicked, Button_Click maps the clicked caption back to its position in Buttons and
 * stores it in ButtonResult.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Interop;
using System.Drawing;

namespace WifiNetworkSelector
{
	using Settings = Properties.Settings;
	using Logger = Zalrevel.Startup.Log;

    /// <summary>
    /// Interaction logic for CustomDialog.xaml
    /// </summary>
    public partial class CustomDialog : Window
    {
        private List<string> buttons = new List<string>();
        private Icon _sysIcon;

        public CustomDialog()
        {
            InitializeComponent();
            // -1 means the window closed without a matching button, for example through the title
            // bar.
            ButtonResult = -1;

            DataContext = this;
			Width = 200;
			Height = 300;
        }

        public List<string> Buttons { get { return buttons; } }

        public string Text { get; set; }
        public string Text2 { get; set; }

        public int ButtonResult { get; set; }

        public BitmapSource IconImage 
        {
            get 
            {
                if ( _sysIcon == null ) return null;
                // Builds a new bitmap from the icon handle on each read.
                return Imaging.CreateBitmapSourceFromHIcon(_sysIcon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            }
        }

        public CustomDialog(string title, string text, string text2, 
        	string button1, string button2 = null, string button3 = null, 
			double aWidth = 300, double aHeight = 200,
			Icon customIcon = null) : this()
        {
            // Null captions are skipped, so indexes shift: with ("Yes", null, "Cancel") the list
            // is ["Yes", "Cancel"] and Cancel yields 1, not 2.
            if (button1 != null) buttons.Add(button1);
            if (button2 != null) buttons.Add(button2);
            if (button3 != null) buttons.Add(button3);

			Title = title;
            Text = text;
			Text2 = text2;
			this.Width = aWidth;
			this.Height = aHeight;
			WindowStartupLocation = WindowStartupLocation.CenterScreen;
			_sysIcon = customIcon;
        }

        void Button_Click(object sender, RoutedEventArgs e)
        {
            for (int index = 0; index < buttons.Count; index++)
            {
                // Matches by caption text, so when two buttons share a caption the first index
                // wins.
                if (buttons[index] == (sender as Button).Content.ToString())
                {
                    ButtonResult = index;
                    DialogResult = true;
                    break;
                }
            }
			Close();
        }
    }
}
