using System.Globalization;
using System.Resources;

namespace UnifiedTranslation
{
    /// <summary>
    /// Translates the texts the programs present: labels, folder names and file filters, looked up
    /// by key in the presentation texts (Presentation.resx) for a culture.
    /// </summary>
    public static partial class Translator
    {
        private static readonly ResourceManager Presentation = new ResourceManager("UnifiedTranslation.Presentation", typeof(Translator).Assembly);

        /// <summary>The text of the key in the culture (or the nearest one that has it); the key itself when none has it.</summary>
        public static string TranslatePresentation(string key, CultureInfo culture)
        {
            return Presentation.GetString(key, culture) ?? key;
        }
    }
}
