/*
 * Adds the exits of a frame, each a target frame's storage id plus its optional conditions.
 * ExecutionElementType holds them in an Exit collection. Each ExitType is an XML object whose
 * element name is set by the constructor or by the owner when it is attached.
 */
using LiquidTechnologies.Runtime.Net40;
using static LiquidTechnologies.Runtime.Net40.Conversions;
using Zalrevel.ScenarioFileLib.Xml;

namespace Zalrevel.ScenarioFileLib {

    /// <summary>
    /// The exits of a frame: each leads to another frame when its conditions hold. Written after
    /// the entry response, as &lt;Exit TargetStorageId="n"&gt;&lt;Conditions&gt;...&lt;/Conditions&gt;&lt;/Exit&gt;.
    /// </summary>
    public partial class ExecutionElementType {

        /// <summary>
        /// ExitCol has no setter, so callers add and remove exits in this collection rather than
        /// replacing it.
        /// </summary>
        protected XmlObjectCollection<ExitType> m_ExitCol = new XmlObjectCollection<ExitType>("Exit", "", 0, -1, false);

        [ElementInfoSeqClsCol(@"Exit", @"", XmlElementType.Element)]
        public XmlObjectCollection<ExitType> ExitCol {
            get { return m_ExitCol; }
        }
    }

    /// <summary>
    /// A transition out of a frame: the storage id of the frame it leads to, and its conditions.
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"ExitType", @"", true, false, ConversionType.type_none, null, false)]
    public partial class ExitType : XmlCommonBase {

        protected uint m_TargetStorageId;
        protected ConditionsType m_Conditions;

        /// <summary>
        /// Used alone, an exit is named ExitType. An owner can give it a different element name
        /// through the other constructor.
        /// </summary>
        public ExitType() {
            _elementName = "ExitType";
            Init();
        }

        public ExitType(string elementName) {
            _elementName = elementName;
            Init();
        }

        protected override void Init() {
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            // A new exit targets storage id 0 and has no conditions until they are set.
            m_TargetStorageId = 0;
            m_Conditions = null;
        }

        public override object Clone() {
            ExitType clone = new ExitType(_elementName);
            clone.m_TargetStorageId = m_TargetStorageId;
            // The clone starts without conditions and gets its own copy when this exit has some.
            // Editing the clone's conditions therefore leaves this exit's conditions untouched.
            clone.m_Conditions = null;
            if (m_Conditions != null) {
                clone.m_Conditions = (ConditionsType)m_Conditions.Clone();
            }
            return clone;
        }

        protected override string TargetNamespace {
            get { return @""; }
        }

        /// <summary>
        /// Whitespace in the attribute text is collapsed when it is read.
        /// </summary>
        [AttributeInfoPrimitive(@"TargetStorageId", @"", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Collapse, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public uint TargetStorageId {
            get {
                return m_TargetStorageId;
            }
            set {
                CheckAttributeRestriction(0, value);
                m_TargetStorageId = value;
            }
        }

        [ElementInfoSeqClsOpt(@"Conditions", @"", XmlElementType.Element, typeof(ConditionsType))]
        public ConditionsType Conditions {
            get { return m_Conditions; }
            set {
                // Conditions attached here are written as the Conditions element, whatever name
                // they had before.
                if (value != null) {
                    SetElementName(value, "Conditions");
                }
                m_Conditions = value;
            }
        }

        public override string Namespace {
            get { return @""; }
        }

        public override XmlObjectBase GetBase() {
            return this;
        }
    }
}
