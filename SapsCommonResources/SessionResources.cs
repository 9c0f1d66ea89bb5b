using System.Globalization;

namespace SapsCommonResources
{
    /// <summary>The language of the session's texts (the scenario's), which may differ from the program's.</summary>
    public class SessionResources
    {
        private static readonly SessionResources instance = new SessionResources();
        private CultureInfo language;

        public static SessionResources Get()
        {
            return instance;
        }

        public void SetSessionLanguage(CultureInfo language)
        {
            this.language = language;
        }

        /// <summary>The session's language; the program's until one is set.</summary>
        public CultureInfo GetSessionLanguage()
        {
            return language ?? CultureInfo.GetCultureInfo(Translator.SpecificLocale);
        }
    }
}
