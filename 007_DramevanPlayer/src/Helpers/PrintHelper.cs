/*
 * Maps a PrintFormat to a page size in pixels at 96 per inch; the landscape formats swap width and
 * height.
 */
namespace DramevanPlayer.Helpers
{
    using System.Windows;

    public class PrintHelper
    {
        private static Size GetPixelSize(PrintFormat format)
        {
            switch (format)
            {
                case PrintFormat.A4:
                    return new Size(797.8, 1123.2); //A4
                case PrintFormat.A4Landscape:
                    return new Size(1123.2, 797.8); //// A4 Landscape
                case PrintFormat.Letter:
                    // 8.5 × 96 by 11 × 96 is 816 by 1056 pixels; Legal is 816 by 1344.
                    return new Size(8.5 * 96, 11 * 96); //// Letter
                case PrintFormat.LetterLandscape:
                    return new Size(11 * 96, 8.5 * 96); //// Letter Landscape
                case PrintFormat.Legal:
                    return new Size(8.5 * 96, 14 * 96); //// Legal
                case PrintFormat.LegalLandscape:
                    return new Size(14 * 96, 8.5 * 96); //// Legal Landscape
                // An unrecognized format falls back to Letter portrait.
                default:
                    return new Size(8.5 * 96, 11 * 96); //// Letter
            }
        }
    }
}
