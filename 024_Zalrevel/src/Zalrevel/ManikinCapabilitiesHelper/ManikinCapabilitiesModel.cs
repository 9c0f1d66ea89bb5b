/*
 * Loads two capability descriptions, one for responses and one for events, from XML resources
 * embedded in this assembly. It indexes them into lookup dictionaries and answers questions about
 * them. Those questions are whether a response, sensor or event is supported on a manikin or
 * platform, which range, default, data type or enum choices a response has, and whether a proposed
 * value may be set. The constructors fill every dictionary through InitializeResponseCapabilities
 * and InitializeEventCapabilities; all later queries only read them. Settings resolve in layers:
 * an exact manikin entry overrides a matching group entry, which overrides the generic settings. A
 * caller-supplied delegate provides the current value of the response a setting depends on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text.RegularExpressions;
using System.Reflection;
using System.Globalization;
using static Zalrevel.ManikinCapabilitiesLib.Enumerations;
using Zalrevel.ManikinCapabilitiesLib;
using static Zalrevel.ScenarioFileLib.Enumerations;
using LiquidTechnologies.Runtime.Silverlight50;
using ManikinCapabilitiesHelperCsNet;

namespace Zalrevel.ManikinCapabilitiesHelper
{
    // The class, not the sibling namespace Zalrevel.ManikinCapabilities.
    using ManikinCapabilities = Zalrevel.ManikinCapabilitiesLib.ManikinCapabilities;

    /// <summary>
    /// The shared instance comes from get(), but the public constructors also allow separate
    /// instances, each with its own dictionaries.
    /// </summary>
    public class ManikinCapabilitiesModel
    {
        /// <summary>
        /// These names are compared as strings, through ToString(), with a response's DataType.
        /// IsNumericDataType treats Integer and Double as numeric and Bool as not numeric.
        /// </summary>
        public enum StandardDataTypes
        {
            Bool,
            Integer,
            Double
        }

        /// <summary>
        /// Created on the first call to get() with the parameterless constructor, then returned by
        /// every later call.
        /// </summary>
        private static ManikinCapabilitiesModel instance;

        /// <summary>
        /// Holds the response capability set passed to InitializeResponseCapabilities; it stays
        /// null if the embedded response resource failed to load.
        /// </summary>
        private ManikinCapabilitiesLib.ManikinCapabilities capabilities;
        /// <summary>
        /// Set only by InitializeEventCapabilities; the constructor that takes a capabilities
        /// object leaves it null.
        /// </summary>
        private ManikinCapabilitiesLib.ManikinCapabilities eventCapabilities;

        /// <summary>
        /// The first call loads both embedded resources, so it carries all the parsing cost; later
        /// calls just return the cached instance.
        /// </summary>
        public static ManikinCapabilitiesModel get()
        {
            if (instance == null)
            {
                instance = new ManikinCapabilitiesModel();
            }
            return instance;
        }

        private static string LoadFromEmbeddedResource(string resourcePath)
        {
            Assembly thisAssembly = Assembly.GetExecutingAssembly();
            string assemblyName = thisAssembly.FullName;
            // FullName starts with the simple name and a comma, so cutting at the first comma
            // leaves only the simple name.
            assemblyName = assemblyName.Substring(0, assemblyName.IndexOf(","));

            using (StreamReader stream
                = new StreamReader(thisAssembly.GetManifestResourceStream(assemblyName + "." + resourcePath)))
            {
                return stream.ReadToEnd();
            }
        }

        public ManikinCapabilities Capabilities { get { return capabilities; } }
        public ManikinCapabilities EventCapabilities { get { return eventCapabilities; } }

        /// <summary>
        /// Maps an event Id string to its event definition; cleared and refilled by
        /// InitializeEventCapabilities.
        /// </summary>
        private Dictionary<string, EventType> eventLookup = new Dictionary<string, EventType>();
        /// <summary>
        /// Maps a sensor Id string to its definition; cleared and refilled on each response
        /// initialization.
        /// </summary>
        private Dictionary<string, SensorType> sensorLookup = new Dictionary<string, SensorType>();
        /// <summary>
        /// Keyed by the enum member parsed from a response Id. Responses whose Id matches no member
        /// are missing here, so every query treats them as unknown.
        /// </summary>
        private Dictionary<AllResponsesEnum, ResponseType> responseLookup = new Dictionary<AllResponsesEnum, ResponseType>();
        /// <summary>
        /// Maps the name of each public nested enum in the scenario file Enumerations to its list
        /// of value names. GetChoices uses it as a fallback when a response's DataType equals such
        /// an enum name.
        /// </summary>
        private Dictionary<string, List<string>> enumListLookup = new Dictionary<string, List<string>>();
        /// <summary>
        /// Maps a group name to the manikins listed in it, in XML order.
        /// </summary>
        private Dictionary<string, List<ManikinNameEnum>> groupListLookup = new Dictionary<string, List<ManikinNameEnum>>();
        /// <summary>
        /// The reverse of groupListLookup: for each manikin, the names of every group that lists
        /// it, in the order they were read.
        /// </summary>
        private Dictionary<ManikinNameEnum, List<string>> groupLookup = new Dictionary<ManikinNameEnum, List<string>>();
        /// <summary>
        /// Holds default weight, age, length and sex per manikin, taken from the optional weights
        /// section.
        /// </summary>
        private Dictionary<ManikinNameEnum, ManikinPhysicalData> manikinPhysData = new Dictionary<ManikinNameEnum, ManikinPhysicalData>();
        
        /// <summary>
        /// The two loads are independent, so a broken event resource still leaves response data
        /// usable, and the reverse. A response load failure is written to the console; an event
        /// load failure is dropped silently. In both cases construction succeeds, with the affected
        /// lookups left empty.
        /// </summary>
        public ManikinCapabilitiesModel()
        {
            try
            {
                string resource = LoadFromEmbeddedResource("ResponseCapabilities.xml");
                // This local hides the field of the same name; the field is assigned inside
                // InitializeResponseCapabilities.
                ManikinCapabilities capabilities = new ManikinCapabilities();
                capabilities.FromXml(resource);
                InitializeResponseCapabilities(capabilities);
            }
            catch (Exception e)
            {
                Console.WriteLine("Unable to read response capabilities from embedded resource: {0}", e.ToString());
            }

            try
            {
                string resource = LoadFromEmbeddedResource("EventCapabilities.xml");
                ManikinCapabilities eventCapabilities = new ManikinCapabilities();
                eventCapabilities.FromXml(resource);
                InitializeEventCapabilities(eventCapabilities);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Only response data is loaded. Event lookups stay empty, so safeGetEvent returns null and
        /// IsEventSensorCompatible returns false for every event.
        /// </summary>
        public ManikinCapabilitiesModel(ManikinCapabilities capabilities)
        {
            InitializeResponseCapabilities(capabilities);
        }

        /// <summary>
        /// Call this at most once per instance. The group, physical data, response and enum
        /// dictionaries are filled with Add and never cleared, so a second call, or a repeated
        /// group name, manikin name or response Id in the XML, throws ArgumentException. Only
        /// sensorLookup is cleared first.
        /// </summary>
        public void InitializeResponseCapabilities(ManikinCapabilities capabilities)
        {
            this.capabilities = capabilities;

            foreach (var group in capabilities.ManikinGroupCol)
            {
                var simulators = new List<ManikinNameEnum>();
                foreach (var manikin in group.ManikinCol)
                {
                    simulators.Add(manikin);
                    
                    // A manikin listed in several groups collects every group name, so group-based
                    // rules later match on any of them.
                    if (!groupLookup.ContainsKey(manikin))
                    {
                        groupLookup.Add(manikin, new List<string>());
                    }
                    groupLookup[manikin].Add(group.Name);
                }
                // The group stores its own list, separate from the lists in groupLookup.
                groupListLookup.Add(group.Name, simulators);
            }

            // The weights section is optional. Without it manikinPhysData stays empty, and
            // GetDefaultWeight and GetDefaultPhysicalData fall back to 75 kg, 40 years, 175 cm and
            // male.
            if (capabilities.ManikinWeights != null)
            {
                foreach (var weightDefinitions in capabilities.ManikinWeights.DefaultWeightCol)
                {
                    ManikinPhysicalData data = new ManikinPhysicalData();
                    data.weightKg = weightDefinitions.Weight;
                    // Weight is always taken as given. Age, length and sex fall back to 40, 175
                    // and male only when their attribute is absent, matching the fallback in
                    // GetDefaultPhysicalData.
                    data.ageYear = (weightDefinitions.IsValidAge_years) ? weightDefinitions.Age_years : 40;
                    data.lengthCm = (weightDefinitions.IsValidLength_cm) ? weightDefinitions.Length_cm : 175;
                    data.isMale = (weightDefinitions.IsValidIsNormallyMale) ? weightDefinitions.IsNormallyMale : true;
                    manikinPhysData.Add(ManikinNameEnumFromString(weightDefinitions.ManikinName), data);
                }
            }

            foreach (var response in capabilities.Responses.ResponseCol)
            {
                AllResponsesEnum tmp;
                // Dots are removed and the match ignores case. For example, an Id "A.B_x" is
                // looked up as the member "AB_x". An Id that parses into no member is skipped
                // without any message.
                if (Enum.TryParse(response.Id.Replace(".", ""), true, out tmp))
                {
                    responseLookup.Add(tmp, response);
                }
            }

            // Uses reflection to collect, for every public nested enum, the name list returned by
            // the public static method named after the enum plus "Names". Each such enum is
            // expected to have that method: GetMethod returns null otherwise, and reading
            // ReturnType on null throws.
            Type enums = typeof(Zalrevel.ScenarioFileLib.Enumerations);
            foreach (Type enumType in enums.GetNestedTypes(BindingFlags.Public))
            {
                if (enumType.IsEnum)
                {
                    var nameListMethod = enums.GetMethod(enumType.Name + "Names");
                    if (nameListMethod.ReturnType == typeof(List<string>))
                    {
                        // The method is static, so it is invoked with a null target and no
                        // arguments; the returned list is stored as is.
                        var names = (List<string>)nameListMethod.Invoke(null, null);
                        enumListLookup.Add(enumType.Name, names);
                    }
                }
            }

            sensorLookup.Clear();
            // Reads through the field, which was set from the argument at the start of this
            // method, so it is the same object.
            foreach (SensorType sensor in this.capabilities.Sensors.SensorCol)
            {
                sensorLookup.Add(sensor.Id, sensor);
            }
        }

        /// <summary>
        /// This method can be called again to replace the event set, because the lookup is cleared
        /// first; a repeated event Id within one set still throws on Add.
        /// </summary>
        public void InitializeEventCapabilities(ManikinCapabilities capabilities)
        {
            this.eventCapabilities = capabilities;

            eventLookup.Clear();
            foreach (EventType evt in capabilities.Events.EventCol)
            {
                eventLookup.Add(evt.Id, evt);
            }
        }

        /// <summary>
        /// Derives a display unit from the suffix of each known response Id, compared
        /// case-insensitively. For example, an Id ending in "_mmHg" gets "mmHg". Both "_bpm" and
        /// "_BreathsPerMinute" map to "bpm". Ids with none of the listed suffixes are left out of
        /// the result. Only responses present in responseLookup are considered.
        /// </summary>
        public Dictionary<string, string> GetResponseValueUnits()
        {
            Dictionary<string, string> values = new Dictionary<string, string>();

            foreach (ResponseType response in responseLookup.Values)
            {
                if (response.Id.EndsWith("_Percent", StringComparison.InvariantCultureIgnoreCase))
                {
                    values.Add(response.Id, "%");
                }
                else if (response.Id.EndsWith("_LiterPerMinute", StringComparison.InvariantCultureIgnoreCase))
                {
                    values.Add(response.Id, "l/min");
                }
                else if (response.Id.EndsWith("_mmHg", StringComparison.InvariantCultureIgnoreCase))
                {
                    values.Add(response.Id, "mmHg");
                }
                else if (response.Id.EndsWith("_Celcius", StringComparison.InvariantCultureIgnoreCase))
                {
                    values.Add(response.Id, "°C");
                }
                else if (response.Id.EndsWith("_bpm", StringComparison.InvariantCultureIgnoreCase))
                {
                    values.Add(response.Id, "bpm");
                }
                else if (response.Id.EndsWith("_mA", StringComparison.InvariantCultureIgnoreCase))
                {
                    values.Add(response.Id, "mA");
                }
                else if (response.Id.EndsWith("_BreathsPerMinute", StringComparison.InvariantCultureIgnoreCase))
                {
                    values.Add(response.Id, "bpm");
                }
                else if (response.Id.EndsWith("_Joule", StringComparison.InvariantCultureIgnoreCase))
                {
                    values.Add(response.Id, "J");
                }
            }

            return values;
        }

        /// <summary>
        /// Returns null for an id that is not in the lookup, where the indexer would throw
        /// KeyNotFoundException. The support checks rely on this to treat unknown ids as
        /// unrestricted.
        /// </summary>
        protected ResponseType safeGetResponse(AllResponsesEnum id)
        {
            if (responseLookup.ContainsKey(id))
            {
                return responseLookup[id];
            }
            return null;
        }

        /// <summary>
        /// Returns null for an unknown sensor id, which IsSensorCompatible treats as compatible.
        /// </summary>
        protected SensorType safeGetSensor(string id)
        {
            if (sensorLookup.ContainsKey(id))
            {
                return sensorLookup[id];
            }
            return null;
        }

        /// <summary>
        /// Returns null for an unknown event id, which IsEventSensorCompatible treats as
        /// incompatible.
        /// </summary>
        protected EventType safeGetEvent(string id)
        {
            if (eventLookup.ContainsKey(id))
            {
                return eventLookup[id];
            }
            return null;
        }

        /// <summary>
        /// Uses the indexer directly, so an id missing from responseLookup throws
        /// KeyNotFoundException instead of returning null.
        /// </summary>
        public string GetIdString(AllResponsesEnum id)
        {
            return responseLookup[id].Id;
        }

        /// <summary>
        /// Gives three states: true or false when the readonly attribute is present, and null when
        /// it is absent. An unknown id throws KeyNotFoundException.
        /// </summary>
        public bool? GetReadOnly(AllResponsesEnum id)
        {
            if (responseLookup[id].IsValidReadOnly)
            {
                return responseLookup[id].readonly_;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Includes a response only if its ConfigurationOnly attribute is present and true, and
        /// HasFeature allows it for this manikin, with no platform check. The order follows the
        /// dictionary's enumeration.
        /// </summary>
        public List<string> GetConfigurationResponses(ManikinNameEnum manikinName)
        {
            List<string> retval = new List<string>();
            foreach (KeyValuePair<AllResponsesEnum, ResponseType> kvp in responseLookup)
            {
                if (kvp.Value.IsValidConfigurationOnly && kvp.Value.ConfigurationOnly && HasFeature(kvp.Key, manikinName))
                {
                    retval.Add(kvp.Value.Id);
                }
            }
            return retval;
        }

        /// <summary>
        /// True only for manikins that appear in at least one group; a manikin listed only in the
        /// weights section counts as absent.
        /// </summary>
        public bool HasManikin(ManikinNameEnum manikinName)
        {
            return groupLookup.ContainsKey(manikinName);
        }

        /// <summary>
        /// Copies the values into a new list, so callers may change the list without touching the
        /// lookup.
        /// </summary>
        public List<ResponseType> GetAllFeatures()
        {
            List<ResponseType> retval = new List<ResponseType>();
            foreach (KeyValuePair<AllResponsesEnum, ResponseType> kvp in responseLookup)
            {
                retval.Add(kvp.Value);
            }
            return retval;
        }

        /// <summary>
        /// Passing PlatformNameEnum.None skips the platform check, so only group and manikin names
        /// are compared against the exclusion list.
        /// </summary>
        public bool HasFeature(AllResponsesEnum responseId, ManikinNameEnum manikinName)
        {
            return HasFeature(responseId, PlatformNameEnum.None, manikinName);
        }
        /// <summary>
        /// The response's NotSupportedOn names form an exclusion list. An entry matching the
        /// platform name, any group of the manikin, or the manikin's own name makes the feature
        /// unsupported. For example, if a manikin is in groups "G1" and "G2" and the list holds
        /// "G2", the result is false. An unknown response, or one with no exclusions, counts as
        /// supported.
        /// </summary>
        public bool HasFeature(AllResponsesEnum responseId, PlatformNameEnum platform, ManikinNameEnum manikinName)
        {
            ResponseType response = safeGetResponse(responseId);
            if (response == null || response.NotSupportedOn == null
                || response.NotSupportedOn.ManikinCol.Count == 0)
            {
                return true;
            }

            if (platform != PlatformNameEnum.None)
            {
                foreach (ManikinType manikin in response.NotSupportedOn.ManikinCol)
                {
                    if (manikin.Name == platform.ToString())
                    {
                        return false;
                    }
                }
            }

            // GetGroups returns an empty list rather than null for a manikin in no group, so such
            // a manikin is checked only by its own name below.
            List<string> groups = GetGroups(manikinName);
            if (groups != null && groups.Count != 0)
            {
                foreach (string group in groups)
                {
                    foreach (ManikinType manikin in response.NotSupportedOn.ManikinCol)
                    {
                        if (manikin.Name == group)
                        {
                            return false;
                        }
                    }
                }

            }
            foreach (ManikinType manikin in response.NotSupportedOn.ManikinCol)
            {
                if (manikin.Name == manikinName.ToString())
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The fallback of 75 kg matches the weight in GetDefaultPhysicalData's fallback.
        /// </summary>
        public double GetDefaultWeight(ManikinNameEnum manikinName)
        {
            if (manikinPhysData.ContainsKey(manikinName))
            {
                return manikinPhysData[manikinName].weightKg;
            }
            return 75;
        }

        /// <summary>
        /// A known manikin gets the object stored at initialization. An unknown one gets a new
        /// object built from the same defaults the weights loader uses for missing attributes.
        /// </summary>
        public ManikinPhysicalData GetDefaultPhysicalData(ManikinNameEnum manikinName)
        {
            if (manikinPhysData.ContainsKey(manikinName))
            {
                return manikinPhysData[manikinName];
            }
            return new ManikinPhysicalData()
            {
                weightKg = 75,
                ageYear = 40,
                lengthCm = 175,
                isMale = true
            };
        }

        /// <summary>
        /// Given the id of the response a setting depends on, returns that response's current value
        /// as a string. A null result is treated as the empty string.
        /// </summary>
        public delegate string GetDependencyValueDelegate(AllResponsesEnum id);

        /// <summary>
        /// The fallback range is minimum 0, maximum 100, default 0 and 0 decimals, matching the
        /// argument order used when a range is built from the XML. A new object is made on each
        /// call because the full overload may overwrite its Default.
        /// </summary>
        public ResponseRange GetRange(
            AllResponsesEnum responseId,
            PlatformNameEnum platform,
            ManikinNameEnum manikinName,
            GetDependencyValueDelegate getDependencyValue)
        {
            return GetRange(responseId, platform, manikinName, getDependencyValue,
                 new ResponseRange(0, 100, 0, 0));
        }

        /// <summary>
        /// The resolved default string is computed and then discarded.
        /// </summary>
        public ResponseRange GetRange(
            AllResponsesEnum responseId,
            PlatformNameEnum platform,
            ManikinNameEnum manikinName,
            GetDependencyValueDelegate getDependencyValue,
            ResponseRange defaultRange)
        {
            string defaultValue;
            return GetRange(responseId, platform, manikinName, getDependencyValue, defaultRange, out defaultValue);
        }

        /// <summary>
        /// Resolves a numeric range in layers. For a dependent response, it first searches the
        /// settings whose DependentValue equals the current dependency value. If no range is found
        /// there, it searches the response's own settings. In each layer, group entries come first,
        /// exact manikin entries override them, and generic settings are used last. A range found
        /// in the XML gives a new ResponseRange. Otherwise defaultRange is returned, with its
        /// Default overwritten when a default string was found.
        /// </summary>
        public ResponseRange GetRange(
            AllResponsesEnum responseId,
            PlatformNameEnum platform,
            ManikinNameEnum manikinName,
            GetDependencyValueDelegate getDependencyValue,
            ResponseRange defaultRange, out string defaultValue)
        {
            NumericRangeType range = null;
            string default_ = null;
            defaultValue = null;

            ResponseType response = safeGetResponse(responseId);
            if (response != null && response.ResponseType_Choice != null)
            {
                if (response.ResponseType_Choice.DependentSettingsGroup != null)
                {
                    // Stays empty when no delegate is given, so only dependent entries whose
                    // DependentValue is the empty string can match.
                    string dependentValue = "";
                    if (getDependencyValue != null)
                    {
                        AllResponsesEnum dependsOn = AllResponsesEnumFromString( response.ResponseType_Choice.DependentSettingsGroup.DependsOn);
                        dependentValue = getDependencyValue(dependsOn);
                        if (dependentValue == null)
                        {
                            dependentValue = "";
                        }
                        else if (dependsOn == AllResponsesEnum.Vfib_DependentOn_Ventricular_Fibrillation
                            && dependentValue == "ASYSTOLE_NOT_AGONAL")
                        {
                            return new ResponseRange(0, 0, 0, 0);
                        }
                    }

                    foreach (DependentSettingsType dependentSettings
                        in response.ResponseType_Choice.DependentSettingsGroup.DependentSettingsCol)
                    {
                        if (dependentSettings.DependentValue == dependentValue)
                        {
                            foreach (ManikinSpecificSettingsType manikinSettings in dependentSettings.ManikinSpecificSettingsCol)
                            {
                                List<string> groups = GetGroups(manikinName);
                                if (groups != null)
                                {
                                    foreach (string group in groups)
                                    {
                                        // The break below leaves only the group loop. The outer
                                        // loop keeps going, so a later manikin entry that matches
                                        // another group can still replace the range.
                                        if (manikinSettings.Manikin == group)
                                        {
                                            default_ = manikinSettings.Settings.default_;
                                            if (manikinSettings.Settings.SettingsType_Choice != null
                                                && manikinSettings.Settings.SettingsType_Choice.NumericRange != null)
                                            {
                                                range = manikinSettings.Settings.SettingsType_Choice.NumericRange;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            foreach (ManikinSpecificSettingsType manikinSettings in dependentSettings.ManikinSpecificSettingsCol)
                            {
                                // This runs after the group pass, with no break, so the last exact
                                // manikin entry with a numeric range wins over any group match.
                                if (manikinSettings.Manikin == manikinName.ToString())
                                {
                                    default_ = manikinSettings.Settings.default_;
                                    if (manikinSettings.Settings.SettingsType_Choice != null
                                        && manikinSettings.Settings.SettingsType_Choice.NumericRange != null)
                                    {
                                        range = manikinSettings.Settings.SettingsType_Choice.NumericRange;
                                    }
                                }
                            }
                            // A manikin or group range settles this response and ends the search
                            // over dependent entries.
                            if (range != null)
                            {
                                break;
                            }
                            // The generic default of this dependent entry replaces any default
                            // found in a manikin entry that had no range. If this entry has no
                            // range either, the loop moves on to any later entry with the same
                            // DependentValue.
                            default_ = dependentSettings.Settings.default_;
                            if (dependentSettings.Settings.SettingsType_Choice != null
                                    && dependentSettings.Settings.SettingsType_Choice.NumericRange != null)
                            {
                                range = dependentSettings.Settings.SettingsType_Choice.NumericRange;
                                break;
                            }
                        }
                    }

                }
                // The response's own settings are searched only when the dependent layer found no
                // range. A default already set by the dependent layer is kept, unless a group or
                // manikin entry here sets a new one.
                if (range == null && response.ResponseType_Choice.ResponseType_Choice_Seq != null)
                {
                    foreach (ManikinSpecificSettingsType manikinSettings in response.ResponseType_Choice.ResponseType_Choice_Seq.ManikinSpecificSettingsCol)
                    {
                        List<string> groups = GetGroups(manikinName);
                        if (groups != null)
                        {
                            foreach (string group in groups)
                            {
                                if (manikinSettings.Manikin == group)
                                {
                                    default_ = manikinSettings.Settings.default_;
                                    if (manikinSettings.Settings.SettingsType_Choice != null
                                        && manikinSettings.Settings.SettingsType_Choice.NumericRange != null)
                                    {
                                        range = manikinSettings.Settings.SettingsType_Choice.NumericRange;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    foreach (ManikinSpecificSettingsType manikinSettings in response.ResponseType_Choice.ResponseType_Choice_Seq.ManikinSpecificSettingsCol)
                    {
                        if (manikinSettings.Manikin == manikinName.ToString())
                        {
                            default_ = manikinSettings.Settings.default_;
                            if (manikinSettings.Settings.SettingsType_Choice != null
                                && manikinSettings.Settings.SettingsType_Choice.NumericRange != null)
                            {
                                range = manikinSettings.Settings.SettingsType_Choice.NumericRange;
                            }
                        }
                    }
                    // The generic default fills in only when no layer gave one.
                    if (default_ == null)
                    {
                        default_ = response.ResponseType_Choice.ResponseType_Choice_Seq.Settings.default_;
                    }
                    if (range == null && response.ResponseType_Choice.ResponseType_Choice_Seq.Settings.SettingsType_Choice != null
                        && response.ResponseType_Choice.ResponseType_Choice_Seq.Settings.SettingsType_Choice.NumericRange != null)
                    {
                        range = response.ResponseType_Choice.ResponseType_Choice_Seq.Settings.SettingsType_Choice.NumericRange;
                    }
                }
            }

            // Reported even when no range is found, so callers of the out overload can still get a
            // non-numeric default.
            defaultValue = default_;

            if (range != null)
            {
                // FromUnifiedFormat turns any parse failure into 0.0, so a missing or non-numeric
                // default yields a default of 0. Decimals are 0 when the attribute is absent.
                double defaultNumber = FromUnifiedFormat(default_);
                return new ResponseRange(range.Min, range.Max, defaultNumber, (response.IsValidDecimals ? response.Decimals : 0));
            }

            if (defaultRange != null && default_ != null)
            {
                // This changes the caller's object. The four-argument overload passes a fresh one
                // for that reason; a caller passing its own shared range will see that range's
                // Default overwritten.
                defaultRange.Default = FromUnifiedFormat(default_);
            }

            return defaultRange;
        }

        private static bool Equals(string a, string b, bool isNumeric)
        {
            if (isNumeric)
            {
                return double.Parse(a) == double.Parse(b);
            }
            else
            {
                return a == b;
            }
        }

        /// <summary>
        /// Only exact, case-sensitive matches of "Double" or "Integer" count. Null, "Bool" and enum
        /// type names return false.
        /// </summary>
        public static bool IsNumericDataType(string dataType)
        {
            return dataType == StandardDataTypes.Double.ToString()
                || dataType == StandardDataTypes.Integer.ToString();
        }

        /// <summary>
        /// Replace generations of ids to prevent backward compatibility issues.
        /// </summary>
        public bool ReplaceDeprecatedResponses(ref AllResponsesEnum id, ref string value)
        {
            // The id and value are rewritten in place through ref. The return value is true when
            // either was changed. For the lung sound ids only the value can change, and only from
            // one exact string.
            switch (id)
            {
                case AllResponsesEnum.PeripheralArtery_LungSounds_DependentOn_Pulmonary_Ventilation:
                case AllResponsesEnum.LungSounds_DependentOn_Pulmonary_Ventilation:
                case AllResponsesEnum.PerformingCPR_LungSounds_DependentOn_Pulmonary_Ventilation:
                case AllResponsesEnum.DPAMS_LungSounds_DependentOn_Pulmonary_Ventilation:
                case AllResponsesEnum.LowPower_LungSounds_DependentOn_Pulmonary_Ventilation:
                case AllResponsesEnum.ShoulderStruck_LungSounds_DependentOn_Pulmonary_Ventilation:
                case AllResponsesEnum.ForceFeedback_FPU_LungSounds_DependentOn_Pulmonary_Ventilation:
                case AllResponsesEnum.ForceFeedback_Stroke_LungSounds_DependentOn_Pulmonary_Ventilation:
                case AllResponsesEnum.Static_ForceFeedback_FPU_LungSounds_DependentOn_Pulmonary_Ventilation:
                case AllResponsesEnum.INTUBATION_LungSounds_DependentOn_Pulmonary_Ventilation:
                case AllResponsesEnum.Static_ForceFeedback_LungSounds_DependentOn_Pulmonary_Ventilation:
                    // The static string.Equals compares ordinally and returns false for a null
                    // value, so only that exact string is rewritten.
                    if (string.Equals(value, LungSoundEnumToString(LungSoundEnum.NORMAL_BREATH_SOUNDS)))
                    {
                        value = LungSoundEnumToString(LungSoundEnum.NORMAL_LUNG_SOUNDS);
                        return true;
                    }
                    return false;
                case AllResponsesEnum.StomachDistention_DependentOn_STOMACH_DISTENTION:
                    id = AllResponsesEnum.StomachDistention_DependentOn_StomachDistention;
                    // Only the exact lowercase string "true" maps to the active state. Anything
                    // else, including "True", "false" or null, maps to the inactive state.
                    value = (value == "true") ? StomachDistentionEnumToString(StomachDistentionEnum.INFLATING) : StomachDistentionEnumToString(StomachDistentionEnum.NONE);
                    return true;
                case AllResponsesEnum.BleedingArm_Dependent_on_ARTERIAL_BLEEDING:
                    id = AllResponsesEnum.BleedingArm_Dependent_on_BleedingState;
                    value = (value == "true") ? BleedingTypeEnumToString(BleedingTypeEnum.BLEEDING) : BleedingTypeEnumToString(BleedingTypeEnum.NO_BLEEDING);
                    return true;
                case AllResponsesEnum.BleedingLeg_Dependent_on_ARTERIAL_BLEEDING:
                    id = AllResponsesEnum.BleedingLeg_Dependent_on_BleedingState;
                    value = (value == "true") ? BleedingTypeEnumToString(BleedingTypeEnum.BLEEDING) : BleedingTypeEnumToString(BleedingTypeEnum.NO_BLEEDING);
                    return true;
                case AllResponsesEnum.PNEUMOTHORAX_RIGHT:
                    id = AllResponsesEnum.PneumoThorax_DependentOn_PneumoThorax_RIGHT;
                    value = (value == "true") ? PneumothoraxEnumToString(PneumothoraxEnum.RIGHT) : PneumothoraxEnumToString(PneumothoraxEnum.NORMAL);
                    return true;
                case AllResponsesEnum.PNEUMOTHORAX_LEFT:
                    id = AllResponsesEnum.PneumoThorax_DependentOn_PneumoThorax_LEFT;
                    value = (value == "true") ? PneumothoraxEnumToString(PneumothoraxEnum.LEFT) : PneumothoraxEnumToString(PneumothoraxEnum.NORMAL);
                    return true;
                // Both ids are redirected to the single LungSounds response, with the value left
                // unchanged.
                case AllResponsesEnum.LungSounds_LowVolume_DependentOn_Pneumothorax:
                case AllResponsesEnum.LungSounds_HighVolume_DependentOn_Pneumothorax:
                    id = AllResponsesEnum.LungSounds;
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Uses the same exclusion rules as HasFeature, but for sensors: platform name first, then
        /// the manikin's groups, then its own name. An unknown sensor, or one without a
        /// NotSupportedOn list, is compatible.
        /// </summary>
        public bool IsSensorCompatible(
            string sensorId,
            PlatformNameEnum platform,
            ManikinNameEnum manikinName)
        {
            SensorType sensor = safeGetSensor(sensorId);
            if (sensor != null && sensor.NotSupportedOn != null && sensor.NotSupportedOn.ManikinCol != null)
            {
                if (platform != PlatformNameEnum.None)
                {
                    foreach (ManikinType manikin in sensor.NotSupportedOn.ManikinCol)
                    {
                        if (manikin.Name == platform.ToString())
                        {
                            return false;
                        }
                    }
                }

                List<string> groups = GetGroups(manikinName);
                if (groups != null && groups.Count != 0)
                {
                    foreach (string group in groups)
                    {
                        foreach (ManikinType manikin in sensor.NotSupportedOn.ManikinCol)
                        {
                            if (manikin.Name == group)
                            {
                                return false;
                            }
                        }
                    }

                }
                foreach (ManikinType manikin in sensor.NotSupportedOn.ManikinCol)
                {
                    if (manikin.Name == manikinName.ToString())
                    {
                        return false;
                    }
                }
                return true;
            }
            return true;
        }

        /// <summary>
        /// Returns false for an unknown event and for an event without a TriggeredAlsoBySensorId
        /// attribute. Only events that a sensor can also trigger are tested against that sensor's
        /// compatibility.
        /// </summary>
        public bool IsEventSensorCompatible(
            string eventId,
            PlatformNameEnum platform,
            ManikinNameEnum manikinName)
        {
            EventType evt = safeGetEvent(eventId);
            if (evt == null)
            {
                return false;
            }
            return (evt.IsValidTriggeredAlsoBySensorId)
                && IsSensorCompatible(evt.TriggeredAlsoBySensorId, platform, manikinName);                    
        }

        /// <summary>
        /// Applies the checks in a fixed order, and the first one that decides ends the method. The
        /// order is: deprecated-id rewriting, feature support, empty value, brace expressions, bool
        /// parsing, enum membership, and then number parsing with a range check for SET. A value
        /// that passes every check, or that matches no typed check, is Compatible.
        /// </summary>
        public CompatibilityStatusEnum IsCompatible(
            AllResponsesEnum responseId,
            PlatformNameEnum platform,
            ManikinNameEnum manikinName,
            SetTypeEnum setType,
            string newValue,
            GetDependencyValueDelegate getDependencyValue)
        {
            // The rewrite changes only this method's own parameters; the caller's arguments are
            // unaffected. Support and value checks then run against the current id.
            ReplaceDeprecatedResponses(ref responseId, ref newValue);
            if (!HasFeature(responseId, platform, manikinName))
            {
                return CompatibilityStatusEnum.FeatureNotSupported;
            }
            // An empty or whitespace value always passes once the feature is supported.
            if (string.IsNullOrWhiteSpace(newValue))
            {
                return CompatibilityStatusEnum.Compatible;
            }
            // A value wrapped in braces is treated as an expression and never checked against
            // types or ranges. "rand(" is tested first, so "{rand(1)}" gives
            // ValueIsVer5Expression, not ValueIsExpression. A plain "{Name}" with none of the
            // listed operators is Compatible.
            if (newValue.StartsWith("{") && newValue.EndsWith("}"))
            {
                // Assume expression.
                if (newValue.Contains("rand("))
                {
                    return CompatibilityStatusEnum.ValueIsVer5Expression;
                }
                if (newValue.IndexOfAny(new char[] { '+', '-', '*', '/', '^', '=', '&', '|', '<', '>', '?', '[', '(' }) != -1
                    || newValue.Contains(" or ") || newValue.Contains(" and "))
                {
                    return CompatibilityStatusEnum.ValueIsExpression;
                }
                return CompatibilityStatusEnum.Compatible;
            }

            ResponseType response = safeGetResponse(responseId);
            if (response != null)
            {
                // bool.TryParse ignores case and surrounding whitespace, so "True" and " false "
                // pass, while "1" and "yes" give ValueNotAllowed.
                if (response.DataType == StandardDataTypes.Bool.ToString())
                {
                    bool parsedValue;
                    if (bool.TryParse(newValue, out parsedValue))
                    {
                        return CompatibilityStatusEnum.Compatible;
                    }
                    return CompatibilityStatusEnum.ValueNotAllowed;
                }
            }


            string default_;
            // No dependency delegate is passed, so choices are resolved for a dependency value of
            // "". An empty map, which is what unknown responses and responses without choices
            // produce, falls through to the numeric checks.
            IEnumMap map = GetEnumMap(responseId, out default_, platform, manikinName);
            if (map != null && !map.IsEmpty)
            {
                if (!map.ValueExist(newValue))
                {
                    return CompatibilityStatusEnum.ValueNotAllowed;
                }
                return CompatibilityStatusEnum.Compatible;
            }

            // For any set type other than SET, the value only has to parse as a double, and the
            // range is not checked.
            if (setType != SetTypeEnum.SET)
            {
                double parsedValue;
                if (!TryParseDouble(newValue, out parsedValue))
                {
                    return CompatibilityStatusEnum.ValueOutOfRange;
                }
                return CompatibilityStatusEnum.Compatible;
            }
            else
            {
                bool canBeSetRelative, hasMapping;
                if (IsNumericDataType(GetDataType(responseId, manikinName, out canBeSetRelative, out hasMapping)))
                {
                    // This overload always returns a range, 0..100 when the XML defines none. For
                    // example, setting "150" on a numeric response without a range gives
                    // ValueOutOfRange. With TryParseDouble, "1,000" parses as 1000.
                    ResponseRange range = GetRange(responseId, platform, manikinName, getDependencyValue);
                    if (range != null)
                    {
                        double parsedValue;
                        if (!TryParseDouble(newValue, out parsedValue))
                        {
                            return CompatibilityStatusEnum.ValueOutOfRange;
                        }
                        // Both ends are inclusive: with a 0..100 range, 0 and 100 pass and 100.5
                        // fails.
                        if (parsedValue < range.Min || parsedValue > range.Max)
                        {
                            return CompatibilityStatusEnum.ValueOutOfRange;
                        }
                    }
                }
            }

            return CompatibilityStatusEnum.Compatible;
        }

        /// <summary>
        /// An unknown id returns null with both flags false. hasMapping is true when the response
        /// has its own enum-to-number map, or when StaticEnumMaps has one under the enum member's
        /// name.
        /// </summary>
        public string GetDataType(AllResponsesEnum responseId,
                                  ManikinNameEnum manikinName, 
                                    out bool canBeSetRelative, out bool hasMapping)
        {
            ResponseType response = safeGetResponse(responseId);
            if (response == null)
            {
                canBeSetRelative = false;
                hasMapping = false;
                return null;
            }

            canBeSetRelative =  (response.IsValidCanBeSetRelative)? response.CanBeSetRelative : false;
            hasMapping = (response.EnumToNumericMap != null) || StaticEnumMaps.HasMap(responseId.ToString());
            return response.DataType;
        }

        /// <summary>
        /// The value -1 cast to the enum means "no dependency". Callers compare against that exact
        /// cast.
        /// </summary>
        public AllResponsesEnum GetDependency(AllResponsesEnum responseId)
        {
            ResponseType response = safeGetResponse(responseId);
            if (response != null
                    && response.ResponseType_Choice != null
                    && response.ResponseType_Choice.DependentSettingsGroup != null)
            {
                return AllResponsesEnumFromString(response.ResponseType_Choice.DependentSettingsGroup.DependsOn);
            }
            return (AllResponsesEnum)(-1);
        }

        /// <summary>
        /// Returns the list stored in groupLookup itself, not a copy. The shown callers only read
        /// it.
        /// </summary>
        private List<string> GetGroups(ManikinNameEnum manikinName)
        {
            List<string> groups = null;
            if (groupLookup.TryGetValue(manikinName, out groups))
            {
                return groups;
            }
            return new List<string>();
        }

        /// <summary>
        /// With PC simulators enabled, the full copy from GetGroup is returned. Otherwise only
        /// members that also belong to the fixed group key below are kept. An unknown nameOrGroup
        /// gives null. If that fixed group is missing from the capabilities, the indexer throws as
        /// soon as a non-empty group is filtered.
        /// </summary>
        public List<ManikinNameEnum> GetGroup(
            bool enablePCSimulators,
            string nameOrGroup)
        {
            List<ManikinNameEnum> retval = null;
            List<ManikinNameEnum> group = GetGroup(nameOrGroup);
            if (enablePCSimulators)
            {
                return group;
            }
            if (group != null)
            {
                retval = new List<ManikinNameEnum>();
                foreach (ManikinNameEnum item in group)
                {
                    if (groupListLookup["SimPadSystem"].Contains(item))
                    {
                        retval.Add(item);
                    }
                }
            }
            return retval;
        }
        /// <summary>
        /// Returns a copy, so callers may change it. Names that are not group keys, including plain
        /// manikin names, give null.
        /// </summary>
        public List<ManikinNameEnum> GetGroup(string nameOrGroup)
        {
            if (groupListLookup.ContainsKey(nameOrGroup))
            {
                return new List<ManikinNameEnum>(groupListLookup[nameOrGroup]);
            }
            return null;
        }

        /// <summary>
        /// If nameOrGroup is a group key, the result is membership in that group; otherwise the
        /// string is parsed as a single manikin name and compared.
        /// </summary>
        public bool ManikinSameOrInGroup(ManikinNameEnum name, string nameOrGroup)
        {
            if (groupListLookup.ContainsKey(nameOrGroup))
            {
                return groupListLookup[nameOrGroup].Contains(name);
            }
            return name == ManikinNameEnumFromString(nameOrGroup);
        }

        /// <summary>
        /// Forwards with no dependency delegate and no platform.
        /// </summary>
        public virtual IEnumMap GetEnumMap(AllResponsesEnum responseId, out string default_, ManikinNameEnum manikinName)
        {
            return GetEnumMap(responseId, out default_, manikinName, null);
        }

        /// <summary>
        /// Forwards with platform None, so the platform exclusions are never applied.
        /// </summary>
        public virtual IEnumMap GetEnumMap(AllResponsesEnum responseId, out string default_, ManikinNameEnum manikinName, GetDependencyValueDelegate getDependencyValue = null)
        {
            return GetEnumMap(responseId, out default_, PlatformNameEnum.None, manikinName, getDependencyValue);
        }

        /// <summary>
        /// Forwards with no delegate, so dependent settings resolve against the empty dependency
        /// value.
        /// </summary>
        public virtual IEnumMap GetEnumMap(AllResponsesEnum responseId, out string default_,
            PlatformNameEnum platform,
            ManikinNameEnum manikinName)
        {
            return GetEnumMap(responseId, out default_, platform, manikinName, null);
        }

        /// <summary>
        /// Chooses one of three sources. A response with its own enum-to-number map gets a numeric
        /// map, limited to the choices that apply to this manikin. Otherwise a static map
        /// registered under the enum member's name is used. Otherwise a plain map is built from
        /// GetChoices with NaN values. An unknown response gives null, not an empty map.
        /// </summary>
        public virtual IEnumMap GetEnumMap(AllResponsesEnum responseId, out string default_,
            PlatformNameEnum platform,
            ManikinNameEnum manikinName, GetDependencyValueDelegate getDependencyValue = null)
        {
            default_ = null;

            ResponseType response = safeGetResponse(responseId);
            if (response == null)
            {
                return null;
            }

            if (response.EnumToNumericMap != null)
            {
                EnumMap<double> retval = new EnumMap<double>(numericMapping: true);
                string tmpDefault;
                // hasMapping is true here, so with manikin None GetChoices returns every mapping
                // name. A manikin whose settings give no choices gets the DataType enum list, or
                // an empty list, which filters out all mappings.
                List<string> choices = GetChoices(responseId, hasMapping: true, default_: out tmpDefault, platform: platform, manikinName: manikinName, getDependencyValue: getDependencyValue);

                double tmpDefaultMap = System.Convert.ToDouble(tmpDefault);
                foreach (MapEnumToNumericType map  in response.EnumToNumericMap.MappingCol)
                {
                    // A null choice list happens when the feature is unsupported, and then every
                    // mapping is kept.
                    if (choices == null || choices.Contains(map.Name))
                    {
                        // The first kept mapping becomes the default, then any later mapping whose
                        // number equals the numeric default replaces it. For example, with A→0,
                        // B→1, C→2 and a default of "1", default_ goes from "A" to "B".
                        if (default_ == null || map.MapsTo == tmpDefaultMap)
                        {
                            default_ = map.Name;
                        }
                        // A name made only of digits, minus signs, commas and periods, including
                        // an empty name, is passed as its own second argument; any other name gets
                        // null there.
                        if (Regex.Match(map.Name, @"^[-,\.0-9]*$").Success)
                        {
                            retval.Add(map.Name, map.Name, map.MapsTo);
                        }
                        else
                        {
                            retval.Add(map.Name, null, map.MapsTo);
                        }
                    }
                }
                return retval;
            }
            else
            {
                IEnumMap map = StaticEnumMaps.GetMap(responseId.ToString());
                if (map != null)
                {
                    return map;
                }
            }

            // Every choice gets NaN as its number, and the map is created as non-numeric. An
            // unsupported or unknown-type response gives an empty map.
            EnumMap<double> other = new EnumMap<double>(numericMapping: false);
            List<string> values = GetChoices(responseId, out default_, platform, manikinName, getDependencyValue);
            if (values != null)
            {
                foreach (string value in values)
                {
                    other.Add(value, null, double.NaN);
                }
            }
            return other;
        }


        /// <summary>
        /// Forwards with platform None and hasMapping false, and discards the default.
        /// </summary>
        public List<string> GetChoices(
            AllResponsesEnum responseId, 
            ManikinNameEnum manikinName, GetDependencyValueDelegate getDependencyValue = null)
        {
            string default_;
            return GetChoices(responseId, hasMapping: false, default_: out default_, platform: PlatformNameEnum.None, manikinName: manikinName, getDependencyValue: getDependencyValue);
        }

        /// <summary>
        /// Same as the full overload with hasMapping false.
        /// </summary>
        public List<string> GetChoices(
            AllResponsesEnum responseId,
            out string default_,
            PlatformNameEnum platform,
            ManikinNameEnum manikinName, GetDependencyValueDelegate getDependencyValue = null)
        {
            return  GetChoices(responseId, hasMapping: false, default_: out default_, platform: platform, manikinName: manikinName, getDependencyValue: getDependencyValue);
        }

        /// <summary>
        /// Enum.Parse here is case-sensitive and throws ArgumentException for any choice that is
        /// not a member of enumType. An unsupported feature gives an empty list, not null.
        /// </summary>
        public List<Enum> GetEnumChoices(Type enumType,
            AllResponsesEnum responseId,
            ManikinNameEnum manikinName, GetDependencyValueDelegate getDependencyValue = null)
        {
            List<string> choices = GetChoices(responseId, hasMapping: false, manikinName: manikinName, getDependencyValue: getDependencyValue);
            List<Enum> retList = new List<Enum>();
            if (choices != null)
            {
                foreach (string choice in choices)
                {
                    retList.Add(Enum.Parse(enumType, choice, false) as Enum);
                }
            }
            return retList;
        }

        public List<string> GetChoices(
            AllResponsesEnum responseId,
            bool hasMapping,
            ManikinNameEnum manikinName, GetDependencyValueDelegate getDependencyValue = null )
        {
            string default_;
            return GetChoices(responseId, hasMapping, out default_, PlatformNameEnum.None, manikinName, getDependencyValue);
        }

        /// <summary>
        /// No dependency delegate is passed, so a dependent response resolves its default for the
        /// empty dependency value. The choice list is discarded.
        /// </summary>
        public string GetDefaultValue( AllResponsesEnum responseId, ManikinNameEnum manikinName)
        {
            string default_ = null;
            List<string> choices = GetChoices(responseId, false, out default_, PlatformNameEnum.None, manikinName, null);
            return default_;
        }

        /// <summary>
        /// Resolves the allowed string values and the default. Manikin All skips the support check
        /// and the response's own settings. Manikin None with an enum-to-number map returns every
        /// mapping name. Otherwise dependent settings and then the response's own settings are
        /// searched, with exact manikin entries overriding group entries and generic settings
        /// filling gaps. If nothing is found, the full name list of the enum named by DataType is
        /// the fallback.
        /// </summary>
        public List<string> GetChoices(
            AllResponsesEnum responseId,
            bool hasMapping,
            out string default_,
            PlatformNameEnum platform,
            ManikinNameEnum manikinName, GetDependencyValueDelegate getDependencyValue = null)
        {
            List<string> choices = null;
            default_ = null;

            // An unsupported feature returns null. Manikin All bypasses this check, so it sees
            // choices even for responses that exclude some manikins.
            if (manikinName != ManikinNameEnum.All && !HasFeature(responseId, manikinName))
            {
                return null;
            }

            ResponseType response = safeGetResponse(responseId); 
            if (response == null)
            {
                return null;
            }

            if (manikinName == ManikinNameEnum.None
                && response.EnumToNumericMap != null
                && response.EnumToNumericMap.MappingCol != null)
            {
                // This branch ignores hasMapping and the dependency entirely and lists every
                // mapping name in XML order.
                choices = new List<string>();
                foreach (MapEnumToNumericType map in response.EnumToNumericMap.MappingCol)
                {
                    choices.Add(map.Name);
                }
                return choices;
            }
            else if (response.ResponseType_Choice != null)
            {
                if (response.ResponseType_Choice.DependentSettingsGroup != null)
                {
                    string dependentValue = "";
                    if (getDependencyValue != null)
                    {
                        AllResponsesEnum dependsOn = AllResponsesEnumFromString(response.ResponseType_Choice.DependentSettingsGroup.DependsOn);
                        dependentValue = getDependencyValue(dependsOn);
                        // A null dependency value, like a missing delegate, matches only dependent
                        // entries whose DependentValue is empty.
                        if (dependentValue == null)
                        {
                            dependentValue = "";
                        }
                    }

                    foreach (DependentSettingsType dependentSettings
                        in response.ResponseType_Choice.DependentSettingsGroup.DependentSettingsCol)
                    {
                        // Every dependent entry with a matching value is processed; there is no
                        // break here, so a later duplicate entry can overwrite choices and
                        // default.
                        if (dependentSettings.DependentValue == dependentValue)
                        {
                            foreach (ManikinSpecificSettingsType manikinSettings in dependentSettings.ManikinSpecificSettingsCol)
                            {
                                List<string> groups = GetGroups(manikinName);
                                if (groups != null)
                                {
                                    foreach (string group in groups)
                                    {
                                        if (manikinSettings.Manikin == group)
                                        {
                                            default_ = manikinSettings.Settings.default_;
                                            if (manikinSettings.Settings.SettingsType_Choice != null
                                                && manikinSettings.Settings.SettingsType_Choice.EnumRange != null)
                                            {
                                                choices = new List<string>();
                                                foreach (string choice in manikinSettings.Settings.SettingsType_Choice.EnumRange.ValidEnumValueCol)
                                                {
                                                    choices.Add(choice);
                                                }
                                                // This leaves only the group loop; later manikin
                                                // entries that match another group can still replace
                                                // the choices.
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            foreach (ManikinSpecificSettingsType manikinSettings in dependentSettings.ManikinSpecificSettingsCol)
                            {
                                if (manikinSettings.Manikin == manikinName.ToString())
                                {
                                    default_ = manikinSettings.Settings.default_;
                                    if (manikinSettings.Settings.SettingsType_Choice != null
                                        && manikinSettings.Settings.SettingsType_Choice.EnumRange != null)
                                    {
                                        choices = new List<string>();
                                        foreach (string choice in manikinSettings.Settings.SettingsType_Choice.EnumRange.ValidEnumValueCol)
                                        {
                                            choices.Add(choice);
                                        }
                                        // The first exact manikin entry with an enum range wins
                                        // and ends the search over manikin entries for this
                                        // dependent entry.
                                        break;
                                    }
                                }
                            }

                            // Unlike GetRange, the generic default of the dependent entry fills in
                            // only when no manikin or group entry gave one.
                            if (default_ == null)
                            {
                                default_ = dependentSettings.Settings.default_;
                            }
                            if (choices == null && dependentSettings.Settings.SettingsType_Choice != null
                                    && dependentSettings.Settings.SettingsType_Choice.EnumRange != null)
                            {
                                choices = new List<string>();
                                foreach (string choice
                                         in dependentSettings.Settings.SettingsType_Choice.EnumRange.ValidEnumValueCol)
                                {
                                    choices.Add(choice);
                                }
                            }
                        }
                    }

                }
                // The response's own settings run even when the dependent layer already produced
                // choices. A group or manikin entry here replaces both default and choices, while
                // the generic settings fill in only what is still missing. Manikin All skips this
                // section.
                if (response.ResponseType_Choice.ResponseType_Choice_Seq != null && manikinName != ManikinNameEnum.All)
                {
                    foreach (ManikinSpecificSettingsType manikinSettings in response.ResponseType_Choice.ResponseType_Choice_Seq.ManikinSpecificSettingsCol)
                    {
                        List<string> groups = GetGroups(manikinName);
                        if (groups != null)
                        {
                            foreach (string group in groups)
                            {
                                if (manikinSettings.Manikin == group)
                                {
                                    default_ = manikinSettings.Settings.default_;
                                    if (manikinSettings.Settings.SettingsType_Choice != null
                                        && manikinSettings.Settings.SettingsType_Choice.EnumRange != null)
                                    {
                                        choices = new List<string>();
                                        foreach (string choice in manikinSettings.Settings.SettingsType_Choice.EnumRange.ValidEnumValueCol)
                                        {
                                            choices.Add(choice);
                                        }
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    foreach (ManikinSpecificSettingsType manikinSettings in response.ResponseType_Choice.ResponseType_Choice_Seq.ManikinSpecificSettingsCol)
                    {
                        if (manikinSettings.Manikin == manikinName.ToString())
                        {
                            default_ = manikinSettings.Settings.default_;
                            if (manikinSettings.Settings.SettingsType_Choice != null
                                && manikinSettings.Settings.SettingsType_Choice.EnumRange != null)
                            {
                                choices = new List<string>();
                                foreach (string choice in manikinSettings.Settings.SettingsType_Choice.EnumRange.ValidEnumValueCol)
                                {
                                    choices.Add(choice);
                                }
                                break;
                            }
                        }
                    }
                    if (default_ == null)
                    {
                        default_ = response.ResponseType_Choice.ResponseType_Choice_Seq.Settings.default_;
                    }
                    if (choices == null && response.ResponseType_Choice.ResponseType_Choice_Seq.Settings.SettingsType_Choice != null
                        && response.ResponseType_Choice.ResponseType_Choice_Seq.Settings.SettingsType_Choice.EnumRange != null)
                    {
                        choices = new List<string>();
                        foreach (string choice in response.ResponseType_Choice.ResponseType_Choice_Seq.Settings.SettingsType_Choice.EnumRange.ValidEnumValueCol)
                        {
                            choices.Add(choice);
                        }
                    }
                }
            }

            // Without resolved choices, the full name list of the enum named by DataType is used,
            // or an empty list when DataType names no known enum. Only the case of hasMapping true
            // with manikin None returns null instead.
            if (choices == null)
            {
                if (!hasMapping || manikinName != ManikinNameEnum.None)
                {
                    if (!enumListLookup.ContainsKey(response.DataType))
                    {
                        return new List<string>();
                    }
                    // The stored list itself is returned, so a caller that changes it changes the
                    // cached names for every later query.
                    choices = enumListLookup[response.DataType];
                }
            }

            return choices;
        }

        /// <summary>
        /// Copies the sensors in XML order into a new list the caller may change.
        /// </summary>
        public List<SensorType> GetAllSensors()
        {
            List<SensorType> sensors = new List<SensorType>();
            foreach (SensorType sensor in capabilities.Sensors.SensorCol)
            {
                sensors.Add(sensor);
            }
            return sensors;
        }

        /// <summary>
        /// Parses in the XML runtime's numeric format with whitespace collapsed. Any exception
        /// yields 0.0, so a bad value cannot be told apart from a real zero.
        /// </summary>
        public static double FromUnifiedFormat(string value)
        {
            try
            {
                return Conversions.r8FromString(value, WhitespaceUtils.WhitespaceRule.Collapse);
            }
            catch (Exception)
            {
                return 0.0;
            }
        }

        /// <summary>
        /// Dispatches on T, not on the runtime type of value. Any T other than double or bool gives
        /// null, and a boxed value of another type, such as an int with T double, throws
        /// InvalidCastException when unboxed.
        /// </summary>
        public static string ToUnifiedFormat<T>(object value)
        {
            if (typeof(T) == typeof(double))
            {
                return ToUnifiedFormat((double)value);
            }
            if (typeof(T) == typeof(bool))
            {
                return ToUnifiedFormat((bool)value);
            }
            return null;
        }

        /// <summary>
        /// Formats with the XML runtime's conversion helper, the counterpart of FromUnifiedFormat.
        /// </summary>
        public static string ToUnifiedFormat(double value)
        {
            return Conversions.r8ToString(value);
        }

        public static string ToUnifiedFormat(bool value)
        {
            return Conversions.booleanToString(value);
        }

        /// <summary>
        /// Uses the invariant culture with NumberStyles.Number. Surrounding whitespace, a sign, one
        /// decimal point and comma group separators are accepted, so "1,000.5" gives 1000.5, while
        /// "1e3" and "1.000,5" fail.
        /// </summary>
        public static bool TryParseDouble(string s, out double result)
        {
            return double.TryParse(s, NumberStyles.Number, NumberFormatInfo.InvariantInfo, out result);
        }

        /// <summary>
        /// The delegate ignores the id it is given, so every dependency lookup made through it sees
        /// the same fixed value.
        /// </summary>
        public GetDependencyValueDelegate CreateFixedDependendentDelegate(string aValue)
        {
            return (id) => { return aValue; };
        }


    }

}
