using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Resources;
using System.Threading;
using System.Windows.Forms;

namespace SapsCommonResources
{
    /// <summary>
    /// The program's language, and gettext-style translation: a text is looked up as it is, and a
    /// text with no translation is shown as it is.
    /// </summary>
    public static class Translator
    {
        /// <summary>The start argument that names the language, as "Language:nb-NO".</summary>
        public const string LanguageArgument = "Language:";

        private static readonly List<ResourceManager> translations = new List<ResourceManager>();

        /// <summary>The specific culture name of the program's language, such as "nb-NO".</summary>
        public static string SpecificLocale { get; private set; } = CultureInfo.CurrentUICulture.Name;

        /// <summary>The two-letter code of the program's language, such as "nb".</summary>
        public static string Locale
        {
            get { return CultureInfo.GetCultureInfo(SpecificLocale).TwoLetterISOLanguageName; }
        }

        /// <summary>The culture of the drug names (the drug aliases' language, else the program's).</summary>
        public static CultureInfo DrugCulture { get; private set; } = CultureInfo.CurrentUICulture;

        public static void SetDrugCulture(string language, string drugLanguage)
        {
            string name = !string.IsNullOrEmpty(drugLanguage) ? drugLanguage : language;
            if (!string.IsNullOrEmpty(name))
                DrugCulture = CultureInfo.GetCultureInfo(name);
        }

        /// <summary>A patient's name, in the program's language.</summary>
        public static string patientNameTranslate(string name)
        {
            return gettextTranslate(name);
        }

        /// <summary>A patient's short description, in the program's language.</summary>
        public static string patientShortDescriptionTranslate(string description)
        {
            return gettextTranslate(description);
        }

        /// <summary>
        /// Takes the language from the start arguments, else from the language selected for the
        /// program in the registry, else keeps the current one; the thread's cultures follow it.
        /// </summary>
        public static void setCultureInfoFromStartArgs(string[] args, string language)
        {
            string argument = (args ?? new string[0]).FirstOrDefault(a => a.StartsWith(LanguageArgument, StringComparison.OrdinalIgnoreCase));
            string name = argument != null ? argument.Substring(LanguageArgument.Length) : language;
            if (string.IsNullOrEmpty(name))
                return;

            CultureInfo culture = CultureInfo.CreateSpecificCulture(name);
            Thread.CurrentThread.CurrentCulture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;
            CultureInfo.DefaultThreadCurrentCulture = culture;
            CultureInfo.DefaultThreadCurrentUICulture = culture;
            SpecificLocale = culture.Name;
        }

        /// <summary>Lets the common texts of SapsCommonResources take part in translation.</summary>
        public static void SapsCommonResourcesBridge_enableBridge()
        {
            lock (translations)
            {
                if (translations.Count == 0)
                    translations.Add(new ResourceManager("SapsCommonResources.Strings", typeof(Translator).Assembly));
            }
        }

        /// <summary>Every caller passes false; the text is translated as by the one-argument form.</summary>
        public static string gettextTranslate(string text, bool noTranslation)
        {
            return gettextTranslate(text);
        }

        public static string gettextTranslate(string text)
        {
            lock (translations)
            {
                foreach (ResourceManager translation in translations)
                {
                    string translated = translation.GetString(text, CultureInfo.CurrentUICulture);
                    if (translated != null)
                        return translated;
                }
            }
            return text;
        }

        /// <summary>
        /// Programs that are not Unicode show the language's texts only when Windows uses the
        /// language's code page; when it does not, the user is offered the region settings.
        /// </summary>
        public static void QueryAboutChangingSystemLocale(string locale, IWin32Window owner)
        {
            int wanted = new CultureInfo(locale).TextInfo.ANSICodePage;
            if (wanted == CultureInfo.InstalledUICulture.TextInfo.ANSICodePage)
                return;
            DialogResult answer = MessageBox.Show(owner, gettextTranslate("ChangeSystemLocaleText"), gettextTranslate("ChangeSystemLocaleTitle"), MessageBoxButtons.YesNo);
            if (answer == DialogResult.Yes)
                Process.Start("control.exe", "intl.cpl");
        }
    }
}
