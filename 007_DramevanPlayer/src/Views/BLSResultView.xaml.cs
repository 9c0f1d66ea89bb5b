using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace DramevanPlayer.Views
{
    /// <summary>The CPR result page. The print trigger prints a picture of the page shown last.</summary>
    public partial class BLSResultView : UserControl
    {
        public BLSResultView()
        {
            InitializeComponent();
            Loaded += (s, e) => PrintScheduler.Current = this;
        }

        public static class PrintScheduler
        {
            internal static BLSResultView Current;

            /// <summary>A picture of the result page as it is drawn now; null when none is shown.</summary>
            public static ImageSource GetViewImage()
            {
                var view = Current;
                if (view == null || view.ActualWidth < 1 || view.ActualHeight < 1) return null;
                var bitmap = new RenderTargetBitmap((int)view.ActualWidth, (int)view.ActualHeight, 96, 96, PixelFormats.Pbgra32);
                bitmap.Render(view);
                return bitmap;
            }
        }
    }
}
