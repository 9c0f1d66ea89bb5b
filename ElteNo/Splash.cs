/*
 * Provides one shared, borderless, topmost startup window that takes the size of its picture. get
 * makes a new window whenever the previous one is disposed, which Close does to a window shown
 * with Show. ShowSplash calls Refresh so the picture paints at once, even while later startup work
 * keeps the message loop busy.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ElteNo
{
    /// <summary>The borderless window with the program's picture that is shown while it starts.</summary>
    public class Splash : Form
    {
        private static Splash instance;

        private Splash()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            TopMost = true;
            BackgroundImageLayout = ImageLayout.Stretch;
        }

        public static Splash get()
        {
            if (instance == null || instance.IsDisposed)
                instance = new Splash();
            return instance;
        }

        public void SetImage(Bitmap image)
        {
            BackgroundImage = image;
            ClientSize = image.Size;
        }

        public void ShowSplash()
        {
            Show();
            Refresh();
        }

        public void CloseSplash()
        {
            Close();
        }
    }
}
