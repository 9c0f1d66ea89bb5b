using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnifiedTranslation
{
    /// <summary>The language one session's texts (event log, report) are translated into.</summary>
    public class SessionTranslationData
    {
        public CultureInfo Culture { get; set; } = CultureInfo.CurrentUICulture;
    }

    // The session texts: event, drug, route and response ids and logged texts, looked up in the translation
    // texts for the wanted culture. An id or text with no translation comes back unchanged (values: null), which
    // callers take as "no match".
    public static partial class Translator
    {
        private static CultureInfo _wantedCulture = CultureInfo.CurrentUICulture;

        /// <summary>Sets the culture of the session data (or, without session data, of all translations) from a language name such as "de" or "nb-NO".</summary>
        public static void SetWantedCultureFromString(SessionTranslationData data, string language)
        {
            CultureInfo culture;
            try { culture = CultureInfo.GetCultureInfo(language ?? ""); }
            catch (CultureNotFoundException) { culture = CultureInfo.InvariantCulture; }
            if (data != null) data.Culture = culture;
            else _wantedCulture = culture;
        }

        private static string Lookup(string key, SessionTranslationData data)
        {
            if (string.IsNullOrEmpty(key)) return null;
            return Presentation.GetString(key, data?.Culture ?? _wantedCulture);
        }

        /// <summary>Puts each argument's value in place of {name} in the text.</summary>
        private static string WithArgs(string text, Dictionary<string, string> args)
        {
            foreach (var arg in args ?? new Dictionary<string, string>())
                text = text.Replace("{" + arg.Key + "}", arg.Value);
            return text;
        }

        public static string Translate(string id, bool showId, object defaultText, SessionTranslationData data) => Lookup(id, data) ?? id;

        public static string TranslateEventValue(string id, string value, bool showId, SessionTranslationData data) => Lookup(id + "." + value, data);

        public static string TranslateDrug(string id, bool showId, object defaultText, SessionTranslationData data) => Lookup(id, data) ?? id;

        public static string TranslateDrugRoute(string routeId, bool showId, SessionTranslationData data) => Lookup("Route." + routeId, data) ?? routeId;

        public static string TranslateResponse(string id, bool showId, SessionTranslationData data) => Lookup(id, data) ?? id;

        public static string TranslateResponseValue(string id, string value, bool showId, SessionTranslationData data) => Lookup(id + "." + value, data);

        public static string TranslateInstructorFeedback(string text, Dictionary<string, string> args, SessionTranslationData data) => WithArgs(Lookup(text, data) ?? text, args);

        public static string TranslateSessionWithArgs(string text, Dictionary<string, string> args, SessionTranslationData data) => WithArgs(Lookup(text, data) ?? text, args);

        public static string TranslateSession(string text, bool showId, object defaultText, SessionTranslationData data, object args) => Lookup(text, data) ?? text;
    }
}
