using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnifiedTranslation
{
    /// <summary>
    /// The languages of the installed applications, as each installation keeps them under
    /// Languages\&lt;application&gt;: Supported (culture names separated by ';'), Default and Selected.
    /// </summary>
    public class LanguageSelectionManager
    {
        /// <summary>
        /// A language, shown by its native name. Two items are the same language when their culture
        /// names are equal.
        /// </summary>
        public class LanguageItem
        {
            /// <summary>The item of an application that has no language selected.</summary>
            public static readonly LanguageItem NoLanguageSelected = new LanguageItem(CultureInfo.InvariantCulture) { DisplayName = "" };

            public LanguageItem(CultureInfo culture)
            {
                Culture = culture;
                DisplayName = culture.NativeName;
            }

            public CultureInfo Culture { get; private set; }

            public string DisplayName { get; set; }

            public override bool Equals(object obj)
            {
                var other = obj as LanguageItem;
                return other != null && other.Culture.Name == Culture.Name;
            }

            public override int GetHashCode()
            {
                return Culture.Name.GetHashCode();
            }

            public static bool operator ==(LanguageItem a, LanguageItem b)
            {
                return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);
            }

            public static bool operator !=(LanguageItem a, LanguageItem b)
            {
                return !(a == b);
            }
        }

        /// <summary>
        /// One application's languages. The default and the selected language are items of the
        /// supported list when it holds them.
        /// </summary>
        public class LanguageSelectionEntry
        {
            public LanguageSelectionEntry(string applicationId, string supported, string defaultLanguage, string selectedLanguage)
            {
                ApplicationId = applicationId;
                SupportedLanguages = (supported ?? "").Split(';').Where(name => name.Trim().Length > 0)
                    .Select(name => new LanguageItem(new CultureInfo(name.Trim()))).ToList();
                DefaultLanguage = Find(defaultLanguage);
                SelectedLanguage = Find(selectedLanguage);
            }

            private LanguageItem Find(string cultureName)
            {
                if (string.IsNullOrEmpty(cultureName))
                    return LanguageItem.NoLanguageSelected;
                return SupportedLanguages.FirstOrDefault(item => item.Culture.Name == cultureName) ?? new LanguageItem(new CultureInfo(cultureName));
            }

            public string ApplicationId { get; private set; }

            public List<LanguageItem> SupportedLanguages { get; private set; }

            public LanguageItem DefaultLanguage { get; set; }

            public LanguageItem SelectedLanguage { get; set; }
        }
    }
}
