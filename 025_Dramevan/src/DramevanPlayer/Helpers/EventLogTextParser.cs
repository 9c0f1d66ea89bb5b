using System;
using System.Linq;
using System.Text;
using System.Diagnostics.CodeAnalysis;
using Zalrevel.UnifiedLogLib;
using DramevanPlayer.Model;
using Dramevan.Shared;

namespace DramevanPlayer.Helpers
{
    [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "Used by AMA for ex.")]
    public class EventLogTextParser
    {
        /// <summary>
        /// Built lazily on first use and then shared by all parsing calls.
        /// </summary>
        private static EventLibrary staticEventLibrary;


        /// <summary>
        /// Turns one log item into display lines. A null item gives null. An unknown element type
        /// gives a single "N/A" line. Parameter items give one line per parameter, so an empty
        /// collection gives an empty array. The scenario file is used only for events.
        /// </summary>
        public static string[] Convert(AnyLogItemType logelement, Zalrevel.ScenarioFileLib.ScenarioFile ScenarioFile = null, bool isDetailedView = false)
        {

            if (logelement == null)
                return null;

            // The case labels must match ChoiceSelectedElement exactly, including "event_".
            switch (logelement.ChoiceSelectedElement)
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

                default:
                    return new string[] { "N/A" };

            }
        }

        private static string ParseFastForwardStop(AnyLogItemType logelement)
        {
            return ResourcesManager.LogFileInstance.TryTranslate("FastForwardStopLogText");
        }

        private static string ParseFastForwardStart(AnyLogItemType logelement)
        {
            // The translated text is used as a format string, and the fast-forward seconds fill
            // placeholder {0}.
            return string.Format(ResourcesManager.LogFileInstance.TryTranslate("FastForwardStartLogText"), logelement.FastForwardStart.Seconds);

        }

        private static string ParseSimViewInstructorFeedback(string value)
        {
            // Only these exact English strings are mapped. Any other value returns an empty
            // string, which tells the caller to fall back to the translator.
            switch (value)
            {

                case "Recording started": return AppResources.RecordingStartedCommentText;

                case "Recording stopped": return AppResources.RecordingStoppedCommentText;
                case "Recording paused":  return AppResources.RecordingPausedCommentText;
                case "Recording resumed": return AppResources.RecordingResumedCommentText;
            }
            return "";
        }

        private static string ParseInstructorFeedback(AnyLogItemType value)
        {
            //The feedback is directly from sim view, we need to be able to change the language during playback
            string simviewtranslation = ParseSimViewInstructorFeedback(value.InstructorFeedback.Feedback.PrimitiveValue);

            if (!string.IsNullOrEmpty(simviewtranslation))
                return simviewtranslation;

            //The feedback is from SD, have to handle this properly
            string sdtranslation = ResourcesManager.LogFileInstance.TryTranslateInstructorFeedback(value.InstructorFeedback.Feedback.PrimitiveValue, value.InstructorFeedback.Arguments);

            return sdtranslation;
        }


        private static string ParseDrugEvent(AnyLogItemType logelement)
        {

            IEventLibrary library = StaticEventLibrary;
            StringBuilder sb = new StringBuilder();
            // The alias is used only when it is flagged valid and is non-empty. Otherwise the
            // translated drug id is used.
            if (logelement.DrugEvent.IsValidAlias && !string.IsNullOrEmpty(logelement.DrugEvent.Alias))
            {
                sb.Append(logelement.DrugEvent.Alias);
            }
            else
            {
                sb.Append(ResourcesManager.LogFileInstance.TryTranslateDrugId(logelement.DrugEvent.DrugId));
            }
            // The line is built as "name, route dose state". The separators are always added, even
            // when no dose or state follows.
            sb.Append(", ");

            sb.Append(ResourcesManager.LogFileInstance.TryTranslateRoute(logelement.DrugEvent.RouteEnumId));
            sb.Append(" ");

            //Calculate drug dosing based on ISO value. Will return true if everything goes as planned.

            string doseIso;
            // The recomputed ISO dose takes precedence. The dose logged with the session is the
            // fallback, and if neither is available no dose is written.
            bool isSuccessful = CalculateDrugDoseFromIso(out doseIso, logelement, library);
            if (isSuccessful)
            {
                sb.Append(doseIso);
            }
            else if (logelement.DrugEvent.IsValidDoseAndUnit)
            {
                //Fallback: Display measure as set at Log-session, if everything above fails
                sb.Append(logelement.DrugEvent.DoseAndUnit);
            }

            // The started/stopped text is added only when the Started flag is valid.
            if (logelement.DrugEvent.IsValidStarted)
            {
                sb.Append(" ");
                if (logelement.DrugEvent.Started)
                {
                    sb.Append(ResourcesManager.LogFileInstance.TryTranslate("DrugAdministrationStartedText"));
                }
                else
                {
                    sb.Append(ResourcesManager.LogFileInstance.TryTranslate("DrugAdministrationStoppedText"));
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Calculates the drug dosage by first determining the Drug from DrugID, and then the route. 
        /// Using the calibration-multiplier-value, the drug dosage is recalculated in the ISO unit, un-calibrated dosage.
        /// </summary>
        /// <param name="doseIso">The string with the calculated dosage. On failure, returns empty string </param>
        /// <param name="druglogElement">The log entry containing the doseValue, route and DrugId</param>
        /// <param name="eventLibrary">An EventLibrary containin the drug library with all Drugs used in the Scenario</param>
        /// <returns>Returns true on success. False is returned on any failure of reading values, or if any value is unexpectedly missing</returns>
        private static bool CalculateDrugDoseFromIso(out string doseIso, AnyLogItemType druglogElement, IEventLibrary eventLibrary)
        {
            //Guard clause
            doseIso = String.Empty;
            // doseIso is set before the first return, so the out value is an empty string on every
            // failure path.
            if (!druglogElement.DrugEvent.IsValidDose_ISO)
            {
                return false;
            }

            //Step 1, find the drug from the drugID
            var drug = eventLibrary.DrugsList.Where(x => x.DrugEvent.Id == druglogElement.DrugEvent.DrugId).FirstOrDefault();
            //Guard clause
            if (drug == null)
            {
                return false;
            }


            //Step2, find the DrugAdmin for this specific route (which dosages are defined for this route in the Sim Designer?)
            var drugAdmin = drug.DrugEvent.DrugAdminCol.Where(x => x.RouteEnumId == druglogElement.DrugEvent.RouteEnumId).FirstOrDefault();
            if (drugAdmin == null)
            {
                return false;
            }
            //Guard clause
            if (drugAdmin.Concentration == null)
            {
                return false;
            }

            //Step3, calculate the dosage using the conversion factor from the SimDesigner
            double dosageISO = ((double)druglogElement.DrugEvent.Dose_ISO) / ((double)drugAdmin.DoseOrRate.ConversionFactorToISO);
            //Guard clause
            if (0 == dosageISO)
            {
                return false;
            }

            //Step4: Assemble the final output
            doseIso = dosageISO.ToString() + " " + drugAdmin.Concentration.DividendUnit.ToString();

            return true;
        }

        private static string[] ParseParameterValues(AnyLogItemType value)
        {

            // The array has one slot per parameter, and each slot holds "translated id: translated
            // value".
            string[] arr = new string[value.ParameterValues.ParameterValueCol.Count];
            int i = 0;
            foreach (Zalrevel.UnifiedLogLib.ParameterValueType pvt in value.ParameterValues.ParameterValueCol)
            {
                arr[i++] = ResourcesManager.LogFileInstance.TryTranslateResponseId(pvt.ParamId) + ": " + ResourcesManager.LogFileInstance.TryTranslateResponseValue(pvt.ParamId, pvt.ParamValue);
            }
            return arr;
        }


        private static string[] ParseInitialParameterValues(AnyLogItemType logelement)
        {
            // Same output shape as ParseParameterValues, built from the initial values collection.
            string[] arr = new string[logelement.InitialParameterValues.ParameterValueCol.Count];
            int i = 0;
            foreach (var item in logelement.InitialParameterValues.ParameterValueCol)
            {
                arr[i++] = ResourcesManager.LogFileInstance.TryTranslateResponseId(item.ParamId) + ": " + ResourcesManager.LogFileInstance.TryTranslateResponseValue(item.ParamId, item.ParamValue);
            }
            return arr;
        }




        private static string ParseEvent(Zalrevel.ScenarioFileLib.ScenarioFile scenarioFile, AnyLogItemType value)
        {
            StringBuilder sb = new StringBuilder();
            if (value.event_.IsValidAlias && !string.IsNullOrEmpty(value.event_.Alias))
            {
                sb.Append(value.event_.Alias);
            }
            else
            {
                sb.Append(ResourcesManager.LogFileInstance.TryTranslate(value.event_.EventId));
            }

            bool first = true;

            foreach (string eventValue in value.event_.EventValueCol)
            {
                // Literal "True" and "False" values are never shown. The comparison is
                // case-sensitive.
                if (eventValue.ToString() == "True" || eventValue.ToString() == "False")
                {
                    continue;
                }

                // ": " goes before the first shown value and ", " between the later ones. Example:
                // values "3", "True", "low" produce "Name: 3, low". If every value is skipped, no
                // colon is added.
                if (first == true)
                {
                    first = false;
                    sb.Append(": ");
                }
                else
                {
                    sb.Append(", ");
                }
                sb.Append(ResourcesManager.LogFileInstance.TryTranslateEventValue(value.event_.EventId, eventValue));
            }

            //First, guess which value type it is based on the Scenario file, as this will "always" be correct.
            Zalrevel.ScenarioFileLib.AnyViewItemType sourceEvent = null;
            // Events from the scenario file take precedence. The static library is consulted only
            // when there is no scenario file or it has no matching event.
            if (scenarioFile != null)
            {
                sourceEvent =
                    scenarioFile.FilterScenarioEvents(string.Empty).Where<Zalrevel.ScenarioFileLib.AnyViewItemType>(x => x.EventId() == value.event_.EventId).FirstOrDefault();
            }

            //Second best: Use the static event library
            if (sourceEvent == null)
            {
                IEventLibrary library = StaticEventLibrary;

                sourceEvent = library.EventsList.Where<Zalrevel.ScenarioFileLib.AnyViewItemType>(x => x.EventId() == value.event_.EventId).FirstOrDefault();
            }

            //Continue, with either the scenario file or the event library, OBS! If switching this - consider which one has greates accuracy
            AddEventSpecificData(sourceEvent, value, sb);
            return sb.ToString();
        }

        private static void AddEventSpecificData(Zalrevel.ScenarioFileLib.AnyViewItemType sourceEvent, AnyLogItemType value, StringBuilder sb)
        {
            // If neither source knows the event, the line ends after its values.
            if (sourceEvent == null)
                return;

            switch (sourceEvent.ChoiceSelectedElement)
            {
                case "BoolEvent":
                    ParseValueEvent(sourceEvent.BoolEvent, sb);
                    break;
                case "IntEvent":
                    ParseValueEvent(sourceEvent.IntEvent, sb);
                    break;
                case "DoubleEvent":
                    ParseValueEvent(sourceEvent.DoubleEvent, sb);
                    break;
                case "EnumEvent":
                    ParseValueEvent(sourceEvent.EnumEvent, sb);
                    break;
                case "StringEvent":
                    ParseValueEvent(sourceEvent.StringEvent, sb);
                    break;
                case "event_":
                    ParseEvent_(sourceEvent.event_, sb);
                    break;
            }
        }

        private static void ParseEvent_(Zalrevel.ScenarioFileLib.IEventType iEventType, StringBuilder sb)
        {
            //Event has no extra value-type information
        }

        //The EventValues (the value logged in the log) is translated in the code above. 
        private static void ParseValueEvent(Zalrevel.ScenarioFileLib.IValueEventType valueEvent, StringBuilder sb)
        {
            if (valueEvent.IsValidUnit)
            {
                sb.Append(valueEvent.Unit);
            }
        }

        private static string ParseComment(AnyLogItemType value, bool isDetailedView = false)
        {
            // A null Message reaches the switch as null, matches no case and yields an empty
            // string.
            string simviewtranslation = ParseSimViewCommentMessage(value.Comment.Message != null ? value.Comment.Message.PrimitiveValue : null);

            if (!string.IsNullOrEmpty(simviewtranslation))
                return simviewtranslation;

            // If Message is null, the result stays an empty string, apart from a possible reporter
            // prefix.
            if (value.Comment.Message != null)
            {
                simviewtranslation = ResourcesManager.LogFileInstance.TryTranslateSessionWithArgs(value.Comment.Message.PrimitiveValue, value.Comment.Arguments);
            }


            // The reporter prefix is added only in the detailed view, and never for
            // "DEBRIEFVIEWER".
            if (isDetailedView && !string.IsNullOrEmpty(value.Comment.Reporter) && value.Comment.Reporter != "DEBRIEFVIEWER")
                simviewtranslation = value.Comment.Reporter + ": " + simviewtranslation;

            return simviewtranslation;
        }

        private static string ParseSimViewCommentMessage(string value)
        {
            switch (value)
            {
                case "Log file created": return AppResources.LogFileCreatedCommentText;
                case "Add new logitems to the log by hovering these logitems": return AppResources.LogFileInstructionCommentText;
            }

            return "";
        }

        public static IEventLibrary StaticEventLibrary
        {
            get
            {
                if (staticEventLibrary == null)
                    staticEventLibrary = new EventLibrary();
                return staticEventLibrary;
            }
        }

    }
}
