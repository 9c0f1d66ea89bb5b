using LiquidTechnologies.Runtime.Net40;
using static LiquidTechnologies.Runtime.Net40.Conversions;

namespace Zalrevel.UnifiedLogLib {
    /// <summary>
    /// Marks the class as an element whose text body is a string, with its attributes read from the
    /// properties below.
    /// </summary>
    [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, @"AedTimeFirstCompression", @"", true, false, ConversionType.type_string, null, false)]
    public class AedTimeFirstCompression : XmlCommonBase {

        protected bool m_IsValidValue;
        protected string m_Value;
        protected Enumerations.TYPEUnit m_Unit;
        protected bool m_IsValidUnit;
        protected string _primitiveValue;

         ///<summary>
         /// Default constructor
         ///</summary>
        public AedTimeFirstCompression() {
            _elementName = "AedTimeFirstCompression";
            Init();
        }

         ///<summary>
         /// Constructor that allows you to override the element name
         ///</summary>
        public AedTimeFirstCompression(string elementName) {
            _elementName = elementName;
            Init();
        }

         /// <summary>
         /// Initialize - automatically called by constructor
         /// </summary>
        protected override void Init() {

            // Writing to the static field forces the Registration class to initialise before any
            // field here is used.
            Registration.iRegistrationIndicator = 0; // Assure registration class has been used
            m_Value = @"";
            m_IsValidValue = false;
            m_Unit = Enumerations.TYPEUnit.None;
            m_IsValidUnit = false;
            _primitiveValue = @"";
        }

        /// <summary>
        /// Creates a deep copy clone
        /// </summary>
        public override object Clone() {
            // Strings and the enum are immutable or value types, so copying the fields gives an
            // independent copy.
            AedTimeFirstCompression clone = new AedTimeFirstCompression(_elementName);
            clone.m_Value = m_Value;
            clone.m_IsValidValue = m_IsValidValue;
            clone.m_Unit = m_Unit;
            clone.m_IsValidUnit = m_IsValidUnit;
            clone._primitiveValue = _primitiveValue;
            return clone;
        }

        ///<summary>
        /// The namespace for this element: = ""
        ///</summary>
        protected override string TargetNamespace {
            get { return @""; }
        }

        [AttributeInfoPrimitive(@"value", @"", @"IsValidValue", ConversionType.type_string, null, WhitespaceUtils.WhitespaceRule.Preserve, null, @"", @"-1", @"-1", @"", @"", @"", @"", @"-1", @"-1", @"-1")]
        public string Value {
            // An unset value throws rather than returning the empty default, so check IsValidValue
            // before reading.
            get {
                if (!m_IsValidValue) {
                    throw new LtInvalidStateException("The Property value is not valid. Set valueValid = true");
                }
                return m_Value;
            }
            set {
                // The restriction check runs before the value is stored, so a rejected value
                // leaves the old state unchanged.
                CheckAttributeRestriction(0, value);
                value = WhitespaceUtils.Preserve(value);
                m_IsValidValue = true;
                m_Value = value;
            }
        }

        ///<summary>
        /// Set value to False if the attribute is not required or
        /// or if it is required but has been set to be automatically generated on demand. It will
        /// result in the attribute not being written to the xml document by the
        /// toXml() method. For variable length primitives types, this is accomplished by 
        /// setting Value to blank, which can then not then be used since it is not valid.
        /// However for fixed length primitives such as int or float, you must specifically 
        /// set valueValid to false, otherwise the converter will throw an exception trying 
        /// to convert the missing value.
        ///</summary>
        public bool IsValidValue {
            get { return m_IsValidValue; }
            // Only a change of flag resets the value to empty; setting the same flag again keeps
            // the stored text.
            set {
                if (value != m_IsValidValue) {
                    // Assigning Value sets the flag to true as a side effect, so the flag is
                    // written again on the next line.
                    Value = @"";
                    m_IsValidValue = value;
                }
            }
        }

        [AttributeInfoEnum(@"unit", @"", @"IsValidUnit", typeof(Enumerations), @"TYPEUnitFromString", @"TYPEUnitToString", null)]
        public Enumerations.TYPEUnit Unit {
            get {
                if (!m_IsValidUnit) {
                    throw new LtInvalidStateException("The Property unit is not valid. Set unitValid = true");
                }
                return m_Unit;
            }
            // Any assignment, including None, marks the unit as valid and so written out.
            set {
                m_Unit = value;
                m_IsValidUnit = true;
            }
        }

        ///<summary>
        /// Set value to False if the attribute is not required or
        /// or if it is required but has been set to be automatically generated on demand. It will
        /// result in the attribute not being written to the xml document by the
        /// toXml() method. For variable length primitives types, this is accomplished by 
        /// setting Value to blank, which can then not then be used since it is not valid.
        /// However for fixed length primitives such as int or float, you must specifically 
        /// set valueValid to false, otherwise the converter will throw an exception trying 
        /// to convert the missing value.
        ///</summary>
        public bool IsValidUnit {
            get { return m_IsValidUnit; }
            set {
                if (value != m_IsValidUnit) {
                    // Assigning Unit marks it valid, so the requested flag must be stored
                    // afterwards.
                    Unit = Enumerations.TYPEUnit.None;
                    m_IsValidUnit = value;
                }
            }
        }

        ///<summary>
        /// The value of the primitive contained by the element class
        ///</summary>
        public string PrimitiveValue {
            get {
                return _primitiveValue;
            }
            // Holds the element's text content, kept apart from the value attribute.
            set {
                _primitiveValue = WhitespaceUtils.Preserve(value);
            }
        }

        ///<summary>
        /// The namespace of this element
        ///</summary>
        public override string Namespace {
            get { return @""; }
        }

        ///<summary>
        /// Get a reference to the base LtXmlObject class (always the base of an xml object)
        ///</summary>
        ///<returns>
        /// An abstract type of the base class
        ///</returns>
        public override XmlObjectBase GetBase() {
            return this;
        }
    }
}
