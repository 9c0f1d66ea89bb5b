using System.Globalization;
using System.Resources;

namespace Dramevan
{
    /// <summary>
    /// Strongly typed access to the Translations resource (Translations.resx).
    /// </summary>
    internal class Translations
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("Dramevan.Translations", typeof(Translations).Assembly);
                return resourceMan;
            }
        }

        internal static CultureInfo Culture { get; set; }
    }
}
