/*
 * Turns one log item into human-readable display lines, choosing a parser from the item's
 * ChoiceSelectedElement. Most kinds produce a single line, and parameter-value kinds produce one
 * line per parameter. Text comes from ResourcesManager.LogFileInstance translations, with a few
 * fixed English recording and log-file messages mapped to AppResources strings first. Event lines
 * look up the event definition in the given scenario file and fall back to the event library
 * resolved through IoC, which is also used to derive ISO drug doses.
 */
using Dramevan.Shared;
using DramevanPlayer.Model;
using Caliburn.Micro;
using LiquidTechnologies.Runtime.Net40;
using LiquidTechnologies.Runtime.Net40.XmlTypes;
using Zalrevel.ScenarioFileLib;
using Zalrevel.UnifiedLogLib;
using System;
using System.Globalization;
using System.Text;
using System.Windows;
using System.Windows.Media.Animation;
using System.Linq;

namespace DramevanPlayer.Helpers
{
    public class EventLogTextParser
    {
        /// <summary>
        /// Backing field for StaticEventLibrary; it is created lazily and is separate from the
        /// IoC-resolved library that the parsers use.
        /// </summary>
        private static EventLibrary staticEventLibrary = null;

        public EventLogTextParser()
        {
        }

        /// <summary>
        /// Returns null for a null item, one string per parameter for the two parameter-value
        /// kinds, a single string for the other known kinds, and a single "N/A" for any
        /// unrecognised element name. The scenario file only affects event items, and
        /// isDetailedView only affects comments.
        /// </summary>
        public static string[] Convert(AnyLogItemType logelement, ScenarioFile ScenarioFile = null, 
            bool isDetailedView = false)
        {
            if (logelement == null)
            {
                return null;
            }

            switch(logelement.ChoiceSelectedElement)
            {
                case "Comment":
                    return new string[] { ParseComment(logelement, isDetailedView) };
                case "InstructorFeedback":
                    return new string[] { ParseInstructorFeedback(logelement) };
                case "DrugEvent":
                    return new string[] { ParseDrugEvent(logelement) };
                case "ParameterValues":
                    return ParseParameterValues(logelement);
                case "event_":
                    return new string[] { ParseEvent(ScenarioFile, logelement) };
                case "FastForwardStart":
                    return new string[] { ParseFastForwardStart(logelement) };
                case "FastForwardStop":
                    return new string[] { ParseFastForwardStop(logelement) };
                case "InitialParameterValues":
                    return ParseInitialParameterValues(logelement);
            }

            return new string[] { "N/A" };
        }

        private static string ParseFastForwardStop(AnyLogItemType logelement)
        {
            string fastForwardStop
                    = Dramevan.Shared.ResourcesManager.LogFileInstance.TryTranslate("FastForwardStopLogText");
            return fastForwardStop;
        }

        private static string ParseFastForwardStart(AnyLogItemType logelement)
        {
            string fastForwardStart = Dramevan.Shared.ResourcesManager.LogFileInstance
                .TryTranslate("FastForwardStartLogText");
            // The translated text serves as a format string, with the fast-forward Seconds value
            // as argument {0}.
            fastForwardStart = string.Format(fastForwardStart, logelement.FastForwardStart.Seconds);
            return fastForwardStart;
        }

        /// <summary>
        /// Maps the fixed English recording messages to localized resource strings; an empty result
        /// tells the caller the text was not recognised.
        /// </summary>
        private static string ParseSimViewInstructorFeedback(string value)
        {
            switch (value)
            {
                case "Recording started":
                    return AppResources.RecordingStartedCommentText;
                case "Recording stopped":
                    return AppResources.RecordingStoppedCommentText;
                case "Recording paused":
                    return AppResources.RecordingPausedCommentText;
                case "Recording resumed":
                    return AppResources.RecordingResumedCommentText;
            }
            return "";
        }

        private static string ParseInstructorFeedback(AnyLogItemType value)
        {
            // Recognised recording messages win; anything else is translated together with its
            // arguments below.
            string result = ParseSimViewInstructorFeedback(value.InstructorFeedback.Feedback.PrimitiveValue);
            if (!string.IsNullOrEmpty(result))
            {
                return result;
            }
            result = Dramevan.Shared.ResourcesManager.LogFileInstance.TryTranslateInstructorFeedback(
                value.InstructorFeedback.Feedback.PrimitiveValue, value.InstructorFeedback.Arguments);
            return result;
        }

        /// <summary>
        /// Builds "name, route dose" plus an optional started or stopped word. Example: alias
        /// "DrugA", a route that translates to "IV", an ISO dose that yields "1 mg" and Started
        /// true give "DrugA, IV 1 mg " followed by the translated started text.
        /// </summary>
        private static string ParseDrugEvent(AnyLogItemType logelement)
        {
            IEventLibrary evtLib = IoC.Get<IEventLibrary>();
            StringBuilder result = new StringBuilder();

            // The alias is used only when it is both valid and non-empty; otherwise the drug id is
            // translated.
            if (logelement.DrugEvent.IsValidAlias && !string.IsNullOrEmpty(logelement.DrugEvent.Alias))
            {
                result.Append(logelement.DrugEvent.Alias);
            }
            else
            {
                result.Append(Dramevan.Shared.ResourcesManager.LogFileInstance.TryTranslateDrugId(logelement.DrugEvent.DrugId));
            }
            result.Append(", ");
            result.Append(Dramevan.Shared.ResourcesManager.LogFileInstance.TryTranslateRoute(logelement.DrugEvent.RouteEnumId));

            // This space is always added, so when neither dose source is valid the text ends with
            // the route followed by a space.
            result.Append(" ");
            string doseIso;
            // A dose derived from the ISO value takes precedence over the stored DoseAndUnit text.
            bool isValidIso = CalculateDrugDoseFromIso(out doseIso, logelement, evtLib);
            if (isValidIso)
            {
                result.Append(doseIso);
            }
            else if(logelement.DrugEvent.IsValidDoseAndUnit)
            {
                result.Append(logelement.DrugEvent.DoseAndUnit);
            }

            // The started or stopped suffix appears only when the log item carries a valid Started
            // flag.
            if(logelement.DrugEvent.IsValidStarted)
            {
                result.Append(" ");
                if(logelement.DrugEvent.Started)
                {
                    result.Append(Dramevan.Shared.ResourcesManager.LogFileInstance.TryTranslate("DrugAdministrationStartedText"));
                }
                else
                {
                    result.Append(Dramevan.Shared.ResourcesManager.LogFileInstance.TryTranslate("DrugAdministrationStoppedText"));
                }
            }

            return result.ToString();
        }

        /// <summary>
        /// Returns false with an empty string when the item has no ISO dose, the drug id is absent
        /// from the library, there is no administration entry for the route, that entry has no
        /// concentration, or the converted dose is zero. Otherwise the dose is Dose_ISO divided by
        /// the route's ConversionFactorToISO, followed by the concentration's dividend unit.
        /// Example: Dose_ISO 0.001 with factor 0.001 and unit "mg" gives "1 mg".
        /// </summary>
        private static bool CalculateDrugDoseFromIso(out string doseIso, AnyLogItemType druglogElement,IEventLibrary eventLibrary)
        {
            doseIso = string.Empty;
            if (!druglogElement.DrugEvent.IsValidDose_ISO) return false;

            // The first library drug whose id matches is used; later duplicates are ignored.
            var drugEventFile = eventLibrary.DrugsList
                .Where(x => x.DrugEvent.Id == druglogElement.DrugEvent.DrugId).FirstOrDefault();

            if (drugEventFile == null) return false;

            // Within that drug, the first administration entry for the logged route is used.
            var drugAdmin = drugEventFile.DrugEvent.DrugAdminCol
                .Where(x => x.RouteEnumId == druglogElement.DrugEvent.RouteEnumId).FirstOrDefault();

            if (drugAdmin == null) return false;
            if (drugAdmin.Concentration == null) return false;

            double doseConverted = druglogElement.DrugEvent.Dose_ISO / drugAdmin.DoseOrRate.ConversionFactorToISO;
            if (0 == doseConverted) return false;
            // double.ToString uses the current culture, so the decimal separator follows the
            // user's locale.
            doseIso = doseConverted.ToString() + " " + drugAdmin.Concentration.DividendUnit;
            return true;
        }

        private static string[] ParseParameterValues(AnyLogItemType value)
        {
            // The array is sized to the collection count, so an empty collection yields an empty
            // array rather than "N/A".
            var result = new string[value.ParameterValues.ParameterValueCol.Count];
            int i = 0;
            foreach (var v in value.ParameterValues.ParameterValueCol)
            {
                // Each line is the translated parameter name, then ": ", then its value translated
                // in the context of that parameter.
                result[i++] = Dramevan.Shared.ResourcesManager.LogFileInstance.TryTranslateResponseId(v.ParamId)
                    + ": " + Dramevan.Shared.ResourcesManager.LogFileInstance.TryTranslateResponseValue(v.ParamId,v.ParamValue);
            }
 
            return result;
        }

        private static string[] ParseInitialParameterValues(AnyLogItemType logelement)
        {
            // Uses the same "name: value" line format as ParseParameterValues, but reads the
            // initial-values collection.
            var result = new string[logelement.InitialParameterValues.ParameterValueCol.Count];
            int i = 0;
            foreach (var v in logelement.InitialParameterValues.ParameterValueCol)
            {
                result[i++] = Dramevan.Shared.ResourcesManager.LogFileInstance.TryTranslateResponseId(v.ParamId)
                    + ": " + Dramevan.Shared.ResourcesManager.LogFileInstance.TryTranslateResponseValue(v.ParamId, v.ParamValue);
            }
            return result;
        }

        /// <summary>
        /// Builds the event name, then its non-boolean values, then the unit from the event's
        /// definition. Example: event values "True", "80" and "90" give "Name: 80, 90", and a
        /// definition unit of "bpm" is appended directly, giving "Name: 80, 90bpm".
        /// </summary>
        private static string ParseEvent(ScenarioFile scenarioFile, AnyLogItemType value)
        {
            StringBuilder other = new StringBuilder();
            if (value.event_.IsValidAlias && !string.IsNullOrEmpty(value.event_.Alias))
            {
                other.Append(value.event_.Alias);
            }
            else
            {
                other.Append(Dramevan.Shared.ResourcesManager.LogFileInstance.TryTranslate(value.event_.EventId));
            }
            bool isColon = true;
            foreach (string eventValue in value.event_.EventValueCol)
            {
                // Values spelled exactly "True" or "False" are skipped entirely (the check is
                // case-sensitive), and the colon is written only before the first value that is
                // kept.
                if (eventValue.ToString() != "True" && eventValue.ToString() != "False")
                {
                    if (isColon)
                    {
                        isColon = false;
                        other.Append(": ");
                    }
                    else
                    {
                        other.Append(", ");
                    }
                    other.Append(Dramevan.Shared.ResourcesManager.LogFileInstance.TryTranslateEventValue(value.event_.EventId, eventValue));
                }
            }

            AnyViewItemType sourceEvent = null;
            if (scenarioFile != null)
            {
                // Definitions in the scenario file take priority over the shared library;
                // FilterScenarioEvents is called with an empty filter and the first event with a
                // matching id is taken.
                sourceEvent = scenarioFile.FilterScenarioEvents(string.Empty).Where(x => x.EventId() == value.event_.EventId)
                    .FirstOrDefault();
            }
            if (sourceEvent == null)
            {
                // The library is consulted when no scenario file was passed or the scenario had no
                // matching event.
                IEventLibrary evtLib = IoC.Get<IEventLibrary>();
                sourceEvent = evtLib.EventsList
                    .Where(x => x.EventId() == value.event_.EventId).FirstOrDefault();
            }
            if(sourceEvent != null)
            {
                AddEventSpecificData(sourceEvent, value, other);
            }

            return other.ToString();
        }

        /// <summary>
        /// Appends definition-specific text based on the kind of the source event; value-typed
        /// kinds add their unit, and any other kind adds nothing here.
        /// </summary>
        private static void AddEventSpecificData(AnyViewItemType sourceEvent, AnyLogItemType value,StringBuilder sb)
        {
            if (sourceEvent == null) return;
            switch (sourceEvent.ChoiceSelectedElement)
            {
                case "BoolEvent":
                    ParseValueEvent(sourceEvent.BoolEvent, sb);
                    break;
                case "IntEvent":
                    ParseValueEvent(sourceEvent.IntEvent,sb);
                    break;
                case "DoubleEvent":
                    ParseValueEvent(sourceEvent.DoubleEvent,sb);
                    break;
                case "EnumEvent":
                    ParseValueEvent(sourceEvent.EnumEvent,sb);
                    break;
                case "StringEvent":
                    ParseValueEvent(sourceEvent.StringEvent,sb);
                    break;
                case "event_":
                    ParseEvent_(sourceEvent.event_, sb);
                    break;
            }
        }

        private static void ParseEvent_(IEventType iEventType,StringBuilder sb)
        {
            
        }

        /// <summary>
        /// The unit is appended with no separating space and only when the definition marks it
        /// valid.
        /// </summary>
        private static void ParseValueEvent(IValueEventType valueEvent,StringBuilder sb)
        {
            if (valueEvent.IsValidUnit)
            {
                sb.Append(valueEvent.Unit);
            }
        }

        /// <summary>
        /// Fixed log-file messages map to resource strings first; otherwise the message is
        /// translated with its arguments. With a null message the result stays empty. In detailed
        /// view the reporter name is prefixed unless it is empty or "DEBRIEFVIEWER", so reporter
        /// "X" gives "X: text".
        /// </summary>
        private static string ParseComment(AnyLogItemType value, bool isDetailedView = false)
        {
            // A null message goes into the switch as null, matches no case and yields an empty
            // string, which leads to the translation branch.
            string result = ParseSimViewCommentMessage(value.Comment.Message != null ? value.Comment.Message.PrimitiveValue : null);
            if (!string.IsNullOrEmpty(result))
            {
                return result;
            }
            if (value.Comment.Message != null)
            {
                result = Dramevan.Shared.ResourcesManager.LogFileInstance.TryTranslateSessionWithArgs(
                    value.Comment.Message.PrimitiveValue,
                    value.Comment.Arguments);
            }

                 
            if (isDetailedView && !String.IsNullOrEmpty(value.Comment.Reporter) && value.Comment.Reporter != "DEBRIEFVIEWER")
                result = value.Comment.Reporter + ": "+ result;

            return result;

        }

        /// <summary>
        /// Returns an empty string for any text other than the two fixed English messages, which
        /// tells ParseComment to translate the message instead.
        /// </summary>
        private static string ParseSimViewCommentMessage(string value)
        {
            switch (value)
            {
                case "Log file created":
                    return AppResources.LogFileCreatedCommentText;
                case "Add new logitems to the log by hovering these logitems":
                    return AppResources.LogFileInstructionCommentText;
            }
            return "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Creates an EventLibrary on first access and returns the same instance afterwards.
        /// </summary>
        public static IEventLibrary StaticEventLibrary
        {
            get
            {
                if (staticEventLibrary == null)
                {
                    staticEventLibrary = new EventLibrary();
                }
                return staticEventLibrary;
            }
        }
    }
}
