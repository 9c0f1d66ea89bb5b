using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Globalization;

namespace Zalrevel.ManikinCapabilitiesHelper {
    public class ChoiceItem {
        /// <summary>
        /// Stores the enum value of a single item in a choice used when
        /// selecting choices in the GUI.
        /// </summary>
        public string Name { get; private set; }
        /// <summary>
        /// Stores user friendly representation of a single item in the GUI.
        /// </summary>
        public string DisplayName { get; set; }

        public ChoiceItem(string name, string displayName) {
            this.Name = name;
            this.DisplayName = displayName;
        }
    }
    /// <summary>
    /// Contains a number of statically defined maps for use when presenting options to select from
    /// and when converting between XML enum-names and values.
    /// </summary>
    public static class StaticEnumMaps {
        private static Dictionary<string, Dictionary<string, Boolean>> staticMapsBool;

        /// <summary>
        /// Returns a special map for the response if present, otherwise null.
        /// </summary>
        public static IEnumMap GetMap(string responseId) {
            if (staticMapsBool.ContainsKey(responseId)) {
                // Built as a numeric mapping, so LookUp returns the converted bool instead of the
                // key, and a new map is built on every call.
                EnumMap<Boolean> ret = new EnumMap<Boolean>(true);
                foreach (KeyValuePair<string, Boolean> entry in staticMapsBool[responseId]) {
                    // Keys made only of digits, '-', ',' or '.' are used as their own display
                    // name; other keys, such as "Venous", get a null display name.
                    if (Regex.Match(entry.Key, @"^[-,\.0-9]*$").Success) // if number, enable numeric comparision
                        ret.Add(entry.Key, entry.Key, entry.Value);
                    else
                        ret.Add(entry.Key, null, entry.Value); // no special presentation supported
                }
                return ret;
            } else {
                return null;
            }
        }

        /// <summary>
        /// True exactly when GetMap would return a map for the same id.
        /// </summary>
        public static Boolean HasMap(string responseId) {
            return staticMapsBool.ContainsKey(responseId);
        }

        static StaticEnumMaps() {
            // Each map pairs a display key with the bool stored for the response, e.g. "Venous" =>
            // true, "Arterial" => false.
            staticMapsBool = new Dictionary<string, Dictionary<string, Boolean>>() {
                {"ZalrevelResponseBleedingUpperPortIsVenous", new Dictionary<string, Boolean>() {
                        {"Venous", true},
                        {"Arterial", false}
                    }},
                {"ZalrevelResponseBleedingLowerPortIsVenous", new Dictionary<string, Boolean>() {
                        {"Venous", true},
                        {"Arterial", false}
                    }},
                {"ZalrevelResponseFontanelleIsFull", new Dictionary<string, Boolean>() {
                        {"Full", true},
                        {"Normal", false}
                    }}
            };
        }
    }
    /// <summary>
    /// Implements a generic type for simplicity when implementing concrete enums.
    /// Map between the value of the xml enum-names and displayed values.
    /// </summary>
    public class EnumMap<T> : IEnumMap where T : IComparable {
        private Boolean numericMapping; // mapped to number (with conversion using ManikinCapabilitiesModel.From/ToUnifiedFormat)

        public Boolean IsEmpty {
            get { return choices.Count == 0; }
        }

        /// Is it permitted to assign the specified value. Used when mapping from value to key (for values,keys is not used)
        /// !! Does not verify if the value corresponds directly to a displayed choice (since not all values are always choices)
        public Boolean ValueExist(string value) {
            // Checks against mapped values rather than keys, so "1.0" and "1" both match a stored
            // 1.
            if (numericMapping) { // if numeric, fuzzy comparison (in case trying different semantically equal discrete values)
                if (typeof(T) == typeof(Double)) {
                    double val;
                    // Parsing and the conversion below both use the invariant culture.
                    if (!double.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out val)) {
                        return false;
                    }
                    T tVal = (T)Convert.ChangeType(val, typeof(T), CultureInfo.InvariantCulture);
                    return lookUp.ContainsValue(tVal);

                } else if (typeof(T) == typeof(Boolean)) {
                    // Bool values are matched by text, ignoring case, so "true" matches True.
                    foreach (KeyValuePair<String, T> ent in lookUp) { // convert to boolean string and compare
                        if (String.Compare(value.ToString(), ent.Value.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                            return true;
                    }
                    return false;
                } else {
                    // Reached only when numericMapping is true and T is neither double nor bool.
                    throw new NotImplementedException("Map only supports bool and double");
                }
            } else {
                // In non-numeric maps the key is itself the stored value.
                return lookUp.ContainsKey(value);
            }
        }

        private Dictionary<string, T> lookUp = new Dictionary<string, T>(); // Contains the mapping of key to enum value
        private List<ChoiceItem> choices = new List<ChoiceItem>();       // Contains the currently displayed choices

        public EnumMap(Boolean numericMapping) {
            this.numericMapping = numericMapping;
        }


        public void Add(string name, string displayName, T value) {
            // Throws on a duplicate name, before the choice is added, so lookUp and choices stay
            // in step.
            lookUp.Add(name, value);
            choices.Add(new ChoiceItem(name, displayName));
        }

        public List<ChoiceItem> GetChoices() {
            // Returns the live list, so changes by callers alter this map.
            return choices;
        }

        /// <summary>
        /// Fetches internal value from XML data. E.g. Male => 1
        /// or the actual "xml string" translated into a double type.
        /// </summary>
        public string LookUp(String key) {
            if (numericMapping) {
                if (lookUp.ContainsKey(key)) {
                    // Unknown keys return null rather than throwing.
                    return ManikinCapabilitiesModel.ToUnifiedFormat<T>(lookUp[key]);
                }
                return null;
            } else {
                return key;
            }
        }

        /// <summary>
        /// Does the opposite of LookUp, e.g. converting from value to display name like 1 => "Male".
        /// </summary>
        public String ReverseLookUp(string value) {
            if (numericMapping) {
                if (typeof(T) == typeof(Double)) {
                    String foundName = null;
                    // NaN marks that no entry has been compared yet, so the first entry always
                    // becomes the candidate.
                    Double leastDiff = double.NaN;
                    foreach (KeyValuePair<String, T> ent in lookUp) {
                        try {
                            // Picks the key whose value is nearest, e.g. with entries 0 and 1, the
                            // value 0.7 returns the key for 1; on equal distances the first entry
                            // in enumeration order wins.
                            double thisdiff = Math.Abs(ManikinCapabilitiesModel.FromUnifiedFormat(value) - (Double)Convert.ChangeType(ent.Value, typeof(Double), CultureInfo.InvariantCulture));
                            if (Double.IsNaN(leastDiff) || thisdiff < leastDiff) {
                                leastDiff = thisdiff;
                                foundName = ent.Key;
                            }
                        } catch (FormatException) { /* Not interpretable as double => not matching */ }
                    }
                    // Null only when the map is empty or no value could be compared.
                    return foundName;
                } else if (typeof(T) == typeof(Boolean)) {
                    foreach (KeyValuePair<String, T> ent in lookUp) { // convert to boolean string and compare
                        if (String.Compare(value.ToString(), ent.Value.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                            return ent.Key;
                    }
                    return null;
                } else {
                    // Unsupported types give null here, whereas ValueExist throws.
                    return null;
                }
            } else {
                return value;
            }
        }
    }
}
