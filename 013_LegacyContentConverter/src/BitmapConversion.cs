using System.IO;

namespace LegacyContentConverter
{
    /// <summary>
    /// Extension helpers that move images between WPF BitmapSource and System.Drawing.Bitmap by
    /// encoding through an in-memory stream.
    /// </summary>
    public static class BitmapConversion
    {
        public static System.Drawing.Bitmap ToWinFormsBitmap(this System.Windows.Media.Imaging.BitmapSource bitmapsource)
        {
            //convert WPF bitmap source to WinForms bitmap
            var enc = new System.Windows.Media.Imaging.BmpBitmapEncoder();
            using (MemoryStream ms = new System.IO.MemoryStream())
            {
                enc.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(bitmapsource));
                enc.Save(ms);
                // A GDI+ bitmap built from a stream needs that stream for its whole life, so it is
                // copied into a new bitmap before the stream is disposed.
                using (var tempBitmap = new System.Drawing.Bitmap(ms))
                {
                    //needed otherwise the image looks odd -> Copy it.
                    var bitmap = new System.Drawing.Bitmap(tempBitmap);
                    return bitmap;
                }
            }
        }

        public static System.Windows.Media.Imaging.BitmapSource ToWpfBitmap(this System.Drawing.Bitmap bitmap)
        {
            using (var stream = new MemoryStream())
            {
                // PNG keeps the alpha channel, which the BMP path in the other direction does not
                // rely on.
                bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);

                // Rewind after writing, or the decoder starts reading at the end of the stream and
                // finds no image.
                stream.Position = 0;
                var result = new System.Windows.Media.Imaging.BitmapImage();
                result.BeginInit();
                // According to MSDN, "The default OnDemand cache option retains access to the stream until the image is needed."
                // Force the bitmap to load right now so we can dispose the stream.
                result.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                result.StreamSource = stream;
                result.EndInit();
                // Freezing makes the image read-only so it can be handed to the UI thread from
                // another thread.
                result.Freeze();
                return result;
            }
        }
    }
}
