using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using Zalrevel.ScenarioFileLib;
using static Zalrevel.ScenarioFileLib.Enumerations;

namespace SimMan
{
    /// <summary>
    /// Helpers of the conversion to the unified scenario format: responses, conditions, the events
    /// of the event view, the variables, texts and the conversion log.
    /// </summary>
    public static class Unified
    {
        public enum LogCategoryEnum { Fatal, Misc, Conversion }

        /// <summary>The VitalSim patient types (the number after #PatientType).</summary>
        public enum VitalSimMode
        {
            UNKNOWN = 0,
            MALE = 1,
            FEMALE = 2,
            CHILD = 3,
            INFANT = 4,
            MCK_BASIC = 6,
            ALSSIM = 7,
            SIMJUNIOR = 8,
            SIMJUNIOR_ALSSIM = 9,
            SIMNEWB = 10,
            RASIM = 255
        }

        public static VitalSimMode vitalSimMode = VitalSimMode.UNKNOWN;

        /// <summary>Every message logged as Fatal, in order (the batch mode's .errlog).</summary>
        public static List<string> FatalLog = new List<string>();

        /// <summary>The handler files converted on the way, for the statistics.</summary>
        public static List<string> HandlerStatisticsFiles = new List<string>();

        public const string VENTILATIONS_TIMER = "Zalrevel.Variable.VentilationsTimer";
        public const string COMPRESSIONS_TIMER = "Zalrevel.Variable.CompressionsTimer";
        public const string CPR_TIMER = "Zalrevel.Variable.CPRTimer";

        public const string SCENARIO_INFO_FILE = "ScenarioInfo.xml";
        public static string SCENARIO_INFO_FILE_PATH = "";

        private const string EVENT_PREFIX = "Zalrevel.Event.";
        private const string CUSTOM_EVENT_PREFIX = "Zalrevel.Event.Custom.";
        private const string DRUG_PREFIX = "Zalrevel.Drug.";

        /// <summary>The tags of the CPR events and the event each names; "Stop CPR" is CPR stopped.</summary>
        private static readonly Dictionary<string, string> CprTags = new Dictionary<string, string>
        {
            { "Ventilations", "Ventilation" }, { "Compressions", "Compression" }, { "CPR", "CPR" }, { "Stop CPR", "CPR" }
        };

        private static readonly List<UserDefinedVariableType> variables = new List<UserDefinedVariableType>();
        private static readonly List<KeyValuePair<string, AnyViewItemType>> viewItems = new List<KeyValuePair<string, AnyViewItemType>>();
        private static int progress;

        public static CultureInfo CurrentUICulture
        {
            get { return Thread.CurrentThread.CurrentUICulture; }
        }

        #region Responses

        /// <summary>Appends a new single value response to the group (creating its containers) and returns it.</summary>
        public static SingleValueResponseType getSingleValueResponse(ResponseGroupType group)
        {
            if (group.Responses == null)
                group.Responses = new ResponsesType();
            if (group.Responses.SingleValueResponses == null)
                group.Responses.SingleValueResponses = new SingleValueResponsesType();
            SingleValueResponseType response = new SingleValueResponseType();
            group.Responses.SingleValueResponses.SingleValueResponseCol.Add(response);
            return response;
        }

        public static string toUnifiedResponseId(AllResponsesEnum response)
        {
            return AllResponsesEnumToString(response);
        }

        public static string toUnifiedString(int value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        public static string toUnifiedString(double value)
        {
            return value.ToString("R", CultureInfo.InvariantCulture);
        }

        public static string toUnifiedString(bool value)
        {
            return value ? "true" : "false";
        }

        public static string toUnifiedString(PulseEnum value)
        {
            return PulseEnumToString(value);
        }

        public static string toUnifiedString(ConvulsionTypeEnum value)
        {
            return ConvulsionTypeEnumToString(value);
        }

        /// <summary>A legacy sound volume (0-9) as the unified percent.</summary>
        public static string volumeToUnifiedFormat(int volume)
        {
            return toUnifiedString((int)Math.Round(Math.Max(0, Math.Min(9, volume)) * 100.0 / 9));
        }

        // The VitalSim sound ids: 0 is no sound; the others follow the VitalSim sound lists.
        private static readonly LungSoundEnum[] vsLungSounds = { LungSoundEnum.Absent, LungSoundEnum.Normal, LungSoundEnum.Crackles, LungSoundEnum.FineCrackles, LungSoundEnum.Rhonchi, LungSoundEnum.Stridor, LungSoundEnum.Wheezes, LungSoundEnum.PleuralRub, LungSoundEnum.Pneumonia };
        private static readonly HeartSoundEnum[] vsHeartSounds = { HeartSoundEnum.Absent, HeartSoundEnum.Normal, HeartSoundEnum.SystolicMurmur, HeartSoundEnum.DiastolicMurmur, HeartSoundEnum.FrictionRub, HeartSoundEnum.Gallop, HeartSoundEnum.MitralValveProlapse, HeartSoundEnum.AorticStenosis };
        private static readonly BowelSoundEnum[] vsBowelSounds = { BowelSoundEnum.Undefined, BowelSoundEnum.Normal, BowelSoundEnum.Hypoactive, BowelSoundEnum.Hyperactive, BowelSoundEnum.Borborygmus };

        public static LungSoundEnum getLungChoiceFromSoundId(int id)
        {
            return id >= 0 && id < vsLungSounds.Length ? vsLungSounds[id] : LungSoundEnum.Undefined;
        }

        public static HeartSoundEnum getHeartChoiceFromSoundId(int id)
        {
            return id >= 0 && id < vsHeartSounds.Length ? vsHeartSounds[id] : HeartSoundEnum.Undefined;
        }

        public static BowelSoundEnum getBowelChoiceFromSoundId(int id)
        {
            return id >= 0 && id < vsBowelSounds.Length ? vsBowelSounds[id] : BowelSoundEnum.Undefined;
        }

        #endregion

        #region Conditions and variables

        /// <summary>A condition that holds when the event the tag names occurs (or, with stopped, stops).</summary>
        public static AnyConditionType getConditionFromTag(string tag, bool stopped, out IConditionType condition)
        {
            EventConditionType eventCondition = new EventConditionType();
            eventCondition.EventId = getViewEventId(tag, stopped);
            AnyConditionType anyCondition = new AnyConditionType();
            anyCondition.EventCondition = eventCondition;
            condition = eventCondition;
            return anyCondition;
        }

        /// <summary>Declares a variable of the scenario, once per id.</summary>
        public static void addUserDefinedVariable(string id, VariableTypeEnum type, string initialValue)
        {
            foreach (UserDefinedVariableType v in variables)
            {
                if (v.Id == id)
                    return;
            }
            UserDefinedVariableType variable = new UserDefinedVariableType();
            variable.Id = id;
            variable.Type = type;
            variable.InitialValue = initialValue;
            variables.Add(variable);
        }

        /// <summary>Moves the declared variables into the scenario.</summary>
        public static void fillUserDefinedVariables(ScenarioFile scenarioFile)
        {
            if (variables.Count == 0)
                return;
            if (scenarioFile.UserDefinedVariables == null)
                scenarioFile.UserDefinedVariables = new UserDefinedVariablesType();
            foreach (UserDefinedVariableType v in variables)
                scenarioFile.UserDefinedVariables.UserDefinedVariableCol.Add(v);
            variables.Clear();
        }

        /// <summary>
        /// Adds the frame (storage id frameCount + 1, after the diagram's frames 1..frameCount) whose
        /// entry responses start the scenario's timers; none when there are no timers.
        /// </summary>
        public static void createAutomaticResponsesFrame(EventViewType eventView, uint frameCount)
        {
            ResponseGroupType entry = new ResponseGroupType();
            foreach (UserDefinedVariableType v in variables)
            {
                if (v.Type != VariableTypeEnum.Timer)
                    continue;
                if (entry.Responses == null)
                    entry.Responses = new ResponsesType();
                if (entry.Responses.TimerVariableResponses == null)
                    entry.Responses.TimerVariableResponses = new SingleValueResponsesType();
                SingleValueResponseType start = new SingleValueResponseType();
                start.Id = v.Id;
                start.NewValue = "Start";
                entry.Responses.TimerVariableResponses.SingleValueResponseCol.Add(start);
            }
            if (entry.Responses == null)
                return;
            ExecutionElementType frame = new ExecutionElementType();
            frame.StorageId = frameCount + 1;
            frame.EntryResponse = entry;
            eventView.Frames.ExecutionElementCol.Add(frame);
        }

        #endregion

        #region Document

        public static TranslatableStringType getTranslatableString(string text)
        {
            TranslatableStringType s = new TranslatableStringType();
            if (CurrentUICulture.Name != "")
                s.Lang = CurrentUICulture.Name;
            s.PrimitiveValue = text;
            return s;
        }

        /// <summary>Notes the editor that wrote the info and the version of the legacy scenario.</summary>
        public static void addVersionInfo(ScenarioInfo info)
        {
            AssemblyName editor = Assembly.GetExecutingAssembly().GetName();
            info.CreatedBy = editor.Name + " " + editor.Version;
            ScenEdit scenEdit = ScenEdit.Get();
            if (scenEdit != null && TCLCodeLoader.IsVersion(scenEdit.getLoadedScenarioCodeGenVersionString()))
                info.LegacyVersion = scenEdit.getLoadedScenarioCodeGenVersionString();
        }

        /// <summary>The name of the legacy file the scenario was loaded from (set by TCLCodeLoader).</summary>
        public static string LegacySourceFile;

        public static void storeLocationInfo(ScenarioFile scenarioFile)
        {
            if (!string.IsNullOrEmpty(LegacySourceFile))
                scenarioFile.LegacySource = LegacySourceFile;
        }

        /// <summary>Puts the events added so far into the view's categories, in the order added.</summary>
        public static void fillRelevantViewItems(EventViewType eventView)
        {
            if (viewItems.Count == 0)
                return;
            if (eventView.Categories == null)
                eventView.Categories = new CategoriesType();
            Dictionary<string, ViewItemsType> categories = new Dictionary<string, ViewItemsType>();
            foreach (KeyValuePair<string, AnyViewItemType> item in viewItems)
            {
                ViewItemsType items;
                if (!categories.TryGetValue(item.Key, out items))
                {
                    CategoryType category = new CategoryType();
                    category.DisplayName = getTranslatableString(item.Key);
                    items = new ViewItemsType();
                    category.ViewItemsCol.Add(items);
                    eventView.Categories.CategoryCol.Add(category);
                    categories.Add(item.Key, items);
                }
                items.ViewItemCol.Add(item.Value);
            }
            viewItems.Clear();
        }

        public static string toString(ScenarioFile scenarioFile)
        {
            return scenarioFile.ToXml();
        }

        #endregion

        #region Events

        /// <summary>The event id of a legacy tag: a CPR tag names its CPR event; stopped gives the stop event.</summary>
        public static string getEventIdFromTag(string tag, bool stopped)
        {
            string name;
            if (!CprTags.TryGetValue(tag, out name))
                name = tag;
            if (stopped || tag == "Stop CPR")
                name += " stopped";
            return EVENT_PREFIX + name;
        }

        /// <summary>Whether the id is an event of the unified format (not one of the scenario's own).</summary>
        public static bool ConvertEvent(string id)
        {
            if (!id.StartsWith(EVENT_PREFIX) || id.StartsWith(CUSTOM_EVENT_PREFIX))
                return false;
            string name = id.Substring(EVENT_PREFIX.Length);
            if (name.EndsWith(" stopped"))
                name = name.Substring(0, name.Length - " stopped".Length);
            return CprTags.ContainsValue(name) || Array.IndexOf(ABCActionEvent.Events, name) >= 0 || Array.IndexOf(MiscActionEvent.Events, name) >= 0;
        }

        /// <summary>
        /// The id under which the event view offers the tag's event: the unified event's; the drug's,
        /// when the view holds the tag as a drug; else the scenario's own event.
        /// </summary>
        public static string getViewEventId(string tag, bool stopped)
        {
            string id = getEventIdFromTag(tag, stopped);
            if (ConvertEvent(id))
                return id;
            string drugId = getDrugEventId(tag);
            if (viewItems.Exists(item => item.Value.ChoiceSelectedElement == "DrugEvent" && item.Value.DrugEvent.Id == drugId))
                return drugId;
            return getCustomEventId(tag);
        }

        public static string getDrugEventId(string tag)
        {
            return DRUG_PREFIX + tag.Trim().ToUpperInvariant().Replace(' ', '_');
        }

        public static string getCustomEventId(string tag)
        {
            return CUSTOM_EVENT_PREFIX + tag;
        }

        /// <summary>The CPR tags give both the event and its stop event; other tags are not handled here.</summary>
        public static bool HandleExceptionEvents(string id, string tag, string category)
        {
            if (!CprTags.ContainsKey(tag))
                return false;
            AddCustomEvent(getEventIdFromTag(tag, false), tag, category, true, false);
            AddCustomEvent(getEventIdFromTag(tag, true), tag, category, true, false);
            return true;
        }

        /// <summary>Adds an event item to the category (once per id).</summary>
        /// <param name="builtIn">Whether the id is an event of the unified format (else the scenario's own).</param>
        /// <param name="hidden">Whether the item stays out of the view.</param>
        public static void AddCustomEvent(string id, string tag, string category, bool builtIn, bool hidden)
        {
            foreach (KeyValuePair<string, AnyViewItemType> item in viewItems)
            {
                if (item.Value.EventId() == id)
                    return;
            }
            SimpleEventType simpleEvent = new SimpleEventType();
            simpleEvent.Id = id;
            AnyViewItemType viewItem = new AnyViewItemType();
            viewItem.event_ = simpleEvent;
            if (hidden)
                viewItem.IncludeInView = false;
            viewItems.Add(new KeyValuePair<string, AnyViewItemType>(category, viewItem));
            log(LogCategoryEnum.Conversion, (builtIn ? "Event " : "Custom event ") + id + (tag == null ? "" : " (" + tag + ")") + " in " + category);
        }

        /// <summary>Adds the drug with the route to the category; a second route joins the drug's item.</summary>
        public static void AddDrugEvent(string tag, string category, string route)
        {
            string id = getDrugEventId(tag);
            DrugEventType drug = null;
            foreach (KeyValuePair<string, AnyViewItemType> item in viewItems)
            {
                if (item.Value.ChoiceSelectedElement == "DrugEvent" && item.Value.DrugEvent.Id == id)
                    drug = item.Value.DrugEvent;
            }
            if (drug == null)
            {
                drug = new DrugEventType();
                drug.Id = id;
                AnyViewItemType viewItem = new AnyViewItemType();
                viewItem.DrugEvent = drug;
                viewItems.Add(new KeyValuePair<string, AnyViewItemType>(category, viewItem));
            }
            foreach (DrugAdminType a in drug.DrugAdminCol)
            {
                if (a.RouteEnumId == route)
                    return;
            }
            DrugAdminType admin = new DrugAdminType();
            admin.RouteEnumId = route;
            admin.IncludeInView = true;
            drug.DrugAdminCol.Add(admin);
        }

        /// <summary>Adds the event of a classic menu item: its unified event, or else a custom one.</summary>
        public static void AddClassicEvent(string name, string category)
        {
            string id = getViewEventId(name, false);
            AddCustomEvent(id, name, category, ConvertEvent(id), false);
        }

        #endregion

        #region Misc

        /// <summary>The number in the text (either decimal mark), or NaN when it is none.</summary>
        public static double safeToDouble(string text)
        {
            double value;
            if (text != null && double.TryParse(text.Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                return value;
            return double.NaN;
        }

        /// <summary>UTF-8, or the Windows (Western) encoding the legacy files are written in.</summary>
        public static Encoding getTextEncoding(bool utf8)
        {
            return utf8 ? Encoding.UTF8 : Encoding.GetEncoding(1252);
        }

        public static void log(LogCategoryEnum category, string message)
        {
            if (category == LogCategoryEnum.Fatal)
                FatalLog.Add(message);
            Params.dbPriOut(category + ": " + message, category == LogCategoryEnum.Conversion ? 2 : 0);
        }

        /// <summary>Reports a step of the conversion.</summary>
        public static void ProgressUpdate(string text, int steps)
        {
            progress += steps;
            Params.dbPriOut("[" + progress + "] " + text, 1);
        }

        /// <summary>Reports a file converted on the way (a handler) and where it is.</summary>
        public static void SignalConversionIntermediate(string dir, string file)
        {
            log(LogCategoryEnum.Conversion, "Converted " + Path.Combine(dir, file));
        }

        public static void AddHandlerStatisticsFile(string path)
        {
            HandlerStatisticsFiles.Add(path);
        }

        #endregion
    }
}
