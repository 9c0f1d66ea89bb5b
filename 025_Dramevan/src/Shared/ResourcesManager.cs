using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using Zalrevel.ScenarioFileLib;
using Zalrevel.UnifiedLogLib;
using SimDesigner.DataModels;
using UnifiedTranslation;
using TranslatableStringType = Zalrevel.ScenarioFileLib.TranslatableStringType;

namespace Dramevan.Shared
{
	/// <summary>
	/// Base class for all Resource Managers. Sets wanted culture and wraps diverse functions from Translator.
	/// </summary>
	public class ResourcesManager
	{
		/// <summary>
		/// Two independent singletons that are built the same way. Each keeps its own session
		/// translation data, so the log-file language can be set apart from the one used by
		/// Instance.
		/// </summary>
		private static ResourcesManager _instance;
		private static ResourcesManager _logFileInstance;

		private SessionTranslationData _sessionTranslationData;

		#region Constructor and Singleton

		/// <summary>
		/// The wanted culture is set once, from the thread culture at first access and with null
		/// session data. A later change to the thread culture does not repeat this call.
		/// </summary>
		private ResourcesManager()
		{
			Translator.SetWantedCultureFromString(null, CurrentLang.TwoLetterISOLanguageName);
		}

		/// <summary>
		/// All instance of classes derived from this class do share the same instance of this singleton ResourcesManager 
		/// implementation and need to go through this static instance to utilize the provided functionality.
		/// </summary>
		public static ResourcesManager Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new ResourcesManager();
				}

				return _instance;
			}
		}

        /// <summary>
		/// Singleton instance of resource manager used for log files
		/// </summary>
		public static ResourcesManager LogFileInstance
        {
	        get
	        {
                if (_logFileInstance == null)
                {
                    _logFileInstance = new ResourcesManager();
                }

		        return _logFileInstance;
	        }
        }

		/// <summary>
		/// The one, true language
		/// </summary>
		public CultureInfo CurrentLang
		{
			get
			{
                // This is read on every access, so it reflects the thread culture at the time of
                // the call rather than at construction.
                return Thread.CurrentThread.CurrentCulture; 
			}
		}

		#endregion

		public void SetTranslatorLanguageToUse(string languageToUse)
		{
			// The session data is created lazily and then reused on every later call. Until this
			// method runs, all translator calls pass null session data.
			if (_sessionTranslationData == null)
			{
				_sessionTranslationData = new SessionTranslationData();
			}
			Translator.SetWantedCultureFromString(_sessionTranslationData, languageToUse);
		}

		#region Methods that wrap Translator object methods

		/// <summary>
		/// Takes the Instructor Feedback (string) and uses it as a key in the translation database.
		/// </summary>
		/// <param name="text"></param>		
		/// <param name="args"></param>
		/// <returns></returns>
		public string TryTranslateInstructorFeedback(string text, NameValuesType args)
		{
			string translatedresults = "";
			// Null, missing or empty arguments still go through the feedback translator, with an
			// empty dictionary. When two arguments share a name, the later value wins.
			if( args != null && args.NameValueCol != null && args.NameValueCol.Count > 0)
			{
				Dictionary<string, string> dict = new Dictionary<string, string>();
				foreach (var nameValue in args.NameValueCol)
				{
					dict[nameValue.Name] = nameValue.Value;
				}

				translatedresults = Translator.TranslateInstructorFeedback(text, dict, _sessionTranslationData);
			}
			else
			{
                translatedresults = Translator.TranslateInstructorFeedback(text, new Dictionary<string, string>(), _sessionTranslationData);
			}

			return HandlePrefix(text, translatedresults);
		}
		/// <summary>
        /// Takes the session string (either Instructor Feed back or comments ( string) and uses it as a key in the translation database.
        /// </summary>
        /// <param name="text"></param>		
        /// <param name="args"></param>
        /// <returns></returns>
		public string TryTranslateSessionWithArgs(string text, NameValuesType args)
		{
		    string translatedresults = "";
		    // Only when arguments are present is the args-aware translator used. Otherwise the
		    // plain session translation runs with null extras.
		    if (args != null && args.NameValueCol != null && args.NameValueCol.Count > 0)
		    {
		        Dictionary<string, string> dict = new Dictionary<string, string>();
		        foreach (var nameValue in args.NameValueCol)
		        {
		            dict[nameValue.Name] = nameValue.Value;
		        }
		        translatedresults = Translator.TranslateSessionWithArgs(text,dict, _sessionTranslationData);
		    }
		    else
		    {
		        translatedresults = Translator.TranslateSession(text, false, null, _sessionTranslationData, null);
		    }
		    return HandlePrefix(text, translatedresults);
		}

        
		public string TryTranslate(string eventId)
		{
			string translatedresults = Translator.Translate(eventId, false, null, _sessionTranslationData);
			return HandlePrefix(eventId, translatedresults);
		}

		public string TryTranslateEventValue( string eventId, string eventValue )
		{
			string translatedresults = Translator.TranslateEventValue( eventId, eventValue, false, _sessionTranslationData );
			// A null or empty translation falls back to the raw event value. HandlePrefix is not
			// applied here, so the value is returned as logged.
			if( !string.IsNullOrEmpty( translatedresults ) )
			{
				return translatedresults;
			}

			return eventValue;
		}

		/// <summary>
		/// Translates a drug ID, be it one including prefix "drugs_" or not
		/// </summary>
		/// <param name="drugid"></param>
		/// <returns></returns>
		public string TryTranslateDrugId(string drugid)
		{
			// The prefix is stripped before lookup, but HandlePrefix compares against the id as
			// passed in.
			string translatedresults = Translator.TranslateDrug(IdPrefix.RemovePrefix(drugid), false, null, _sessionTranslationData);
			return HandlePrefix(drugid, translatedresults);
		}

		/// <summary>
		/// Translates a route ID.
		/// </summary>
		/// <param name="routeenum"></param>
		/// <returns></returns>
		public string TryTranslateRoute(string routeenum)
		{
			string translatedresults = Translator.TranslateDrugRoute(routeenum, false, _sessionTranslationData);
			return HandlePrefix(routeenum, translatedresults);
		}

		/// <summary>
		/// Translates a response ID, be it one including prefix "responses_" or not
		/// </summary>
		/// <param name="responseId"></param>
		/// <returns></returns>
		public string TryTranslateResponseId(string responseId)
		{
			string translatedresults = Translator.TranslateResponse(responseId, false, _sessionTranslationData);
			return HandlePrefix(responseId, translatedresults);
		}

		/// <summary>
		/// Translates a response value.
		/// </summary>
		/// <param name="responseId"></param>
		/// <param name="responseValue"></param>
		/// <returns></returns>
		public string TryTranslateResponseValue(string responseId, string responseValue)
		{
			// This has the same fallback rule as event values: an empty translation returns the
			// logged value unchanged.
			string translatedresults = Translator.TranslateResponseValue( responseId, responseValue, false, _sessionTranslationData );
			if( !string.IsNullOrEmpty( translatedresults ) )
			{
				return translatedresults;
			}

			return responseValue;
		}

		#endregion

		/// <summary>
		/// Creates a default instance of a TranslatableStringType
		/// </summary>
		/// <param name="message"></param>
		/// <returns></returns>
		public TranslatableStringType CreateDefaultTranslatableStringType(string message)
		{
            string twoletteriso = CurrentLang.TwoLetterISOLanguageName;
		    // Lang comes from the thread culture, not from the language set through
		    // SetTranslatorLanguageToUse.
		    return new TranslatableStringType { Lang = twoletteriso, PrimitiveValue = message };
		}

		// If we didn't have a match return the source
		private static string HandlePrefix(string originalvalue, string translatedvalue)
		{
			// If the translation returned was the same source id, we'll remove any prefixes
			if( translatedvalue == originalvalue )
			{
				// A translation equal to its input counts as no match, so the id is shown with its
				// prefix removed.
				return IdPrefix.RemovePrefix(translatedvalue);
			}

			return translatedvalue;
		}
	}
}
