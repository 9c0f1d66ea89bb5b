/*
 * Adds the members a converted legacy scenario carries: the LegacySource, CreatedBy and
 * LegacyVersion string attributes, and the optional UserDefinedVariables element. Each string
 * attribute keeps its value in one field and a separate flag that records whether it is set. The
 * getter throws while the flag is false. The setter marks the attribute set. Writing the IsValid
 * property resets the value to an empty string whenever the flag actually changes.
 */
using LiquidTechnologies.Runtime.Net40;
using static LiquidTechnologies.Runtime.Net40.Conversions;
using Zalrevel.ScenarioFileLib.Xml;

namespace Zalrevel.ScenarioFileLib {

    // The members a converted legacy scenario adds: its variables, where it came from and which
    // editor version wrote it. They stand after the members of ScenarioDocuments.cs.
    public partial class ScenarioFile {

        /// <summary>
        /// The value is read through LegacySource only while m_IsValidLegacySource is true, so a
        /// stale value left here is never returned.
        /// </summary>
        protected string m_LegacySource;
        protected bool m_IsValidLegacySource;
        protected UserDefinedVariablesType m_UserDefinedVariables;

        [AttributeInfoPrimitive(@"LegacySource", @"", @"IsValidLegacySource", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Preserve, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public string LegacySource {
            get {
                // An unset attribute throws rather than returning null or an empty string. Callers
                // test IsValidLegacySource first.
                if (!m_IsValidLegacySource) {
                    throw new LtInvalidStateException("The Property LegacySource is not valid. Set LegacySourceValid = true");
                }
                return m_LegacySource;
            }
            set {
                // The restriction check runs before anything is stored, so a value it throws on
                // leaves the old value and flag as they were.
                CheckAttributeRestriction(6, value);
                value = WhitespaceUtils.Preserve(value);
                m_IsValidLegacySource = true;
                m_LegacySource = value;
            }
        }

        public bool IsValidLegacySource {
            get { return m_IsValidLegacySource; }
            set {
                // Nothing happens when the flag already has the wanted value, so the stored string
                // is kept. Turning the flag on gives an empty, valid attribute. Turning it off
                // stores an empty string and marks it unset.
                if (value != m_IsValidLegacySource) {
                    // This goes through the setter, which forces the flag to true. The next line
                    // then puts the wanted value on the flag.
                    LegacySource = @"";
                    m_IsValidLegacySource = value;
                }
            }
        }

        [ElementInfoSeqClsOpt(@"UserDefinedVariables", @"", XmlElementType.Element, typeof(UserDefinedVariablesType))]
        public UserDefinedVariablesType UserDefinedVariables {
            get { return m_UserDefinedVariables; }
            set {
                // The given object is renamed so that it is written as the UserDefinedVariables
                // element. Null clears the optional element.
                if (value != null) {
                    SetElementName(value, "UserDefinedVariables");
                }
                m_UserDefinedVariables = value;
            }
        }
    }

    public partial class ScenarioInfo {

        /// <summary>
        /// Each value has its own validity flag and follows the same rules as LegacySource.
        /// </summary>
        protected string m_CreatedBy;
        protected bool m_IsValidCreatedBy;
        protected string m_LegacyVersion;
        protected bool m_IsValidLegacyVersion;

        [AttributeInfoPrimitive(@"CreatedBy", @"", @"IsValidCreatedBy", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Preserve, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public string CreatedBy {
            get {
                if (!m_IsValidCreatedBy) {
                    throw new LtInvalidStateException("The Property CreatedBy is not valid. Set CreatedByValid = true");
                }
                return m_CreatedBy;
            }
            set {
                CheckAttributeRestriction(4, value);
                value = WhitespaceUtils.Preserve(value);
                m_IsValidCreatedBy = true;
                m_CreatedBy = value;
            }
        }

        public bool IsValidCreatedBy {
            get { return m_IsValidCreatedBy; }
            set {
                // For example, setting IsValidCreatedBy to false on a set attribute stores an
                // empty string and then marks it unset.
                if (value != m_IsValidCreatedBy) {
                    CreatedBy = @"";
                    m_IsValidCreatedBy = value;
                }
            }
        }

        [AttributeInfoPrimitive(@"LegacyVersion", @"", @"IsValidLegacyVersion", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Preserve, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public string LegacyVersion {
            get {
                if (!m_IsValidLegacyVersion) {
                    throw new LtInvalidStateException("The Property LegacyVersion is not valid. Set LegacyVersionValid = true");
                }
                return m_LegacyVersion;
            }
            set {
                CheckAttributeRestriction(5, value);
                value = WhitespaceUtils.Preserve(value);
                m_IsValidLegacyVersion = true;
                m_LegacyVersion = value;
            }
        }

        public bool IsValidLegacyVersion {
            get { return m_IsValidLegacyVersion; }
            set {
                if (value != m_IsValidLegacyVersion) {
                    LegacyVersion = @"";
                    m_IsValidLegacyVersion = value;
                }
            }
        }
    }
}
