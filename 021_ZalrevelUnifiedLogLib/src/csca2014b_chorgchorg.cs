/*
 * Maps seven XML complex types onto LiquidTechnologies data-binding objects derived from
 * XmlCommonBase, whose annotated properties declare each attribute and child element. Every class
 * follows the same life cycle: a constructor stores the element name and calls Init to set
 * defaults, and Clone builds a fresh instance under that name and copies the fields across.
 * Optional attributes pair a value field with an IsValid flag; the getter throws
 * LtInvalidStateException while the flag is false, and the value setter raises the flag.
 * CommentType also owns three optional child elements that Clone deep-copies, while the five
 * Compression classes each carry a value attribute, a unit attribute and text content kept in
 * _primitiveValue.
 */
namespace Zalrevel.UnifiedLogLib
{
	using System;

	using LiquidTechnologies.Runtime.Net40;
	using Conversions = LiquidTechnologies.Runtime.Net40.Conversions;

	/// <summary>
	/// CommentType has no _primitiveValue field and its conversion type is None, unlike the
	/// Compression classes below, which pair StringFromString with stored text content.
	/// </summary>
	[XmlObjectInfo(XmlObjectBase.XmlElementGroupType.XsdSeq, XmlObjectBase.XmlElementType.ComplexTypeSimple, "CommentType", "", true, true, Conversions.ConversionType.None, null, false)]
	public class CommentType		: XmlCommonBase
								, IGradeableLogItemType
	{
		/// <summary>
		/// Both constructors set _elementName before Init, and Clone later reuses _elementName so a
		/// copy keeps the same tag as its source.
		/// </summary>
		public CommentType ()
		{
			_elementName = "CommentType";	
			Init();
		}

		public CommentType (string elementName)
		{
			_elementName = elementName;	
			Init();
		}

		/// <summary>
		/// Resets fields to their defaults: both grades start invalid, so reading them throws until
		/// they are assigned, while CommentType and Role start valid with NOT_APPLICABLE and
		/// UNKNOWN, matching the default strings in their attributes. The three child elements
		/// start null, meaning absent.
		/// </summary>
		protected override void Init ()
		{
			Registration.iRegistrationIndicator = 0;
			m_NumericGrade           = 0;
			m_IsValidNumericGrade    = false;
			m_StringGrade            = "";
			m_IsValidStringGrade     = false;
			m_Reporter               = "";
			m_CommentType            = Enumerations.CorrectnessEnum.NOT_APPLICABLE;
			m_IsValidCommentType     = true;
			// Role's default goes through the Collapse string conversion rather than being stored
			// as a literal, the same call IsValidRole uses when it resets the value.
			m_Role                   = Conversions.stringFromString("UNKNOWN", WhitespaceUtils.WhitespaceRule.Collapse);
			m_IsValidRole            = true;
			m_Message                = null;
			m_Arguments              = null;
			m_GradeLogMessage        = null;

		}

		/// <summary>
		/// Strings, bools and the enum are assigned directly, while each child element is cloned
		/// through its own Clone, so the copy shares no child objects with the original.
		/// </summary>
		public override object Clone ()
		{
			// Init runs inside this constructor, and its defaults are then overwritten field by
			// field from the source.
			CommentType c = new CommentType(this._elementName);

			c.m_NumericGrade        = this.m_NumericGrade;
			c.m_IsValidNumericGrade = this.m_IsValidNumericGrade;
			c.m_StringGrade         = this.m_StringGrade;
			c.m_IsValidStringGrade  = this.m_IsValidStringGrade;
			c.m_Reporter            = this.m_Reporter;
			c.m_CommentType         = this.m_CommentType;
			c.m_IsValidCommentType  = this.m_IsValidCommentType;
			c.m_Role                = this.m_Role;
			c.m_IsValidRole         = this.m_IsValidRole;
			// The copy's child is set to null first, so an absent source child stays absent in the
			// copy.
			c.m_Message             = null;
			if (this.m_Message != null)
			{
				// The cast to XmlObjectBase reaches the base Clone, and the result is cast back to
				// the child's own type.
				c.m_Message         = (TranslatableStringType) ((XmlObjectBase)this.m_Message).Clone();
			}
			c.m_Arguments           = null;
			if (this.m_Arguments != null)
			{
				c.m_Arguments       = (NameValuesType) ((XmlObjectBase)this.m_Arguments).Clone();
			}
			c.m_GradeLogMessage     = null;
			if (this.m_GradeLogMessage != null)
			{
				c.m_GradeLogMessage = (TranslatableStringType) ((XmlObjectBase)this.m_GradeLogMessage).Clone();
			}

			return c;
	
		}

		/// <summary>
		/// An empty target namespace matches the empty namespace argument in the class attribute.
		/// </summary>
		protected override string TargetNamespace 
		{
			get { return ""; }	
		}

		/// <summary>
		/// m_NumericGrade means something only while m_IsValidNumericGrade is true; otherwise it
		/// holds the 0 left by Init or by a reset.
		/// </summary>
		protected bool            m_IsValidNumericGrade   ;
		protected Int32           m_NumericGrade          ;

		/// <summary>
		/// NumericGrade is an integer attribute parsed with IntFromString after whitespace
		/// collapse, with IsValidNumericGrade named as its presence flag.
		/// </summary>
		[AttributeInfoPrimitive("NumericGrade", "", "IsValidNumericGrade", Conversions.ConversionType.IntFromString, null, WhitespaceUtils.WhitespaceRule.Collapse, null, "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]
		public Int32 NumericGrade
		{
			get { 
				// Reading an absent grade throws rather than returning 0, so callers must test
				// IsValidNumericGrade first.
				if (m_IsValidNumericGrade == false)
				{
					throw new LtInvalidStateException("The Property " + "NumericGrade" + " is not valid. Set " + "NumericGradeValid = true");	
				}
				return m_NumericGrade; 
			}
			set 
			{ 
				// The check runs with attribute index 0 before anything is stored, so if it
				// throws, both the value and the flag stay as they were.
				CheckAttributeRestriction ((int) 0, (object) value);	
				// Assigning any value, 0 included, marks the attribute present.
				m_IsValidNumericGrade    = true; 
				m_NumericGrade           = value; 
			}
		}

		public bool IsValidNumericGrade
		{
			get { return m_IsValidNumericGrade; }
			set { 
				// Only a change of state does anything. Example: with the flag true and grade 7,
				// setting false first writes 0 through the NumericGrade setter, which sets the
				// flag true, and then the flag is overwritten with false, leaving grade 0 and
				// invalid. Going from false to true likewise leaves grade 0, now valid.
				if (value != m_IsValidNumericGrade) {
					// This goes through the public setter, so the index 0 restriction check also
					// runs on the reset value.
					this.NumericGrade = 0;
					m_IsValidNumericGrade    = value; 
				} 
			}
		}

		/// <summary>
		/// Presence flag and storage for the optional StringGrade attribute, declared with the
		/// Preserve whitespace rule.
		/// </summary>
		protected bool            m_IsValidStringGrade    ;
		protected String          m_StringGrade           ;

		[AttributeInfoPrimitive("StringGrade", "", "IsValidStringGrade", Conversions.ConversionType.StringFromString, null, WhitespaceUtils.WhitespaceRule.Preserve, null, "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]
		public String StringGrade
		{
			get { 
				if (m_IsValidStringGrade == false)
				{
					throw new LtInvalidStateException("The Property " + "StringGrade" + " is not valid. Set " + "StringGradeValid = true");	
				}
				return m_StringGrade; 
			}
			set 
			{ 
				// The check at index 1 sees the raw value, and Preserve is applied afterwards, so
				// what is stored is the processed string.
				CheckAttributeRestriction ((int) 1, (object) value);	
				value = LiquidTechnologies.Runtime.Net40.WhitespaceUtils.Preserve(value);	
				m_IsValidStringGrade     = true; 
				m_StringGrade            = value; 
			}
		}

		public bool IsValidStringGrade
		{
			get { return m_IsValidStringGrade; }
			set { 
				if (value != m_IsValidStringGrade) {
					// The reset writes an empty string through the setter, which raises the flag
					// before it is overwritten with the requested state, so an invalid StringGrade
					// holds an empty string rather than its old text.
					this.StringGrade = "";
					m_IsValidStringGrade     = value; 
				} 
			}
		}

		/// <summary>
		/// Reporter has no presence flag: it can always be read and starts as the empty string set
		/// by Init.
		/// </summary>
		protected String          m_Reporter              ;

		[AttributeInfoPrimitive("Reporter", "", Conversions.ConversionType.StringFromString, null, WhitespaceUtils.WhitespaceRule.Preserve, null, "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]
		public String Reporter
		{
			get { return m_Reporter; }
			set { 
				// Here Preserve runs before the check, unlike StringGrade and Role, so
				// CheckAttributeRestriction at index 2 receives the processed value.
				value                    = LiquidTechnologies.Runtime.Net40.WhitespaceUtils.Preserve(value);	
				CheckAttributeRestriction ((int) 2, (object) value);	
				m_Reporter               = value; 
			}
		}

		/// <summary>
		/// Presence flag and enum storage for the CommentType attribute, which is converted to and
		/// from text by the CorrectnessEnumFromString and CorrectnessEnumToString methods named in
		/// the attribute below.
		/// </summary>
		protected bool						  m_IsValidCommentType;
		protected Enumerations.CorrectnessEnum      m_CommentType;

		/// <summary>
		/// The property is named CommentTypeA because C# forbids a member with the same name as its
		/// enclosing class, while the XML attribute keeps the name CommentType, with NOT_APPLICABLE
		/// as its declared default.
		/// </summary>
		[AttributeInfoEnum("CommentType", "", "IsValidCommentType", typeof (Enumerations), "CorrectnessEnumFromString", "CorrectnessEnumToString", "NOT_APPLICABLE")]
		public Enumerations.CorrectnessEnum CommentTypeA
		{
			get { 
				if (m_IsValidCommentType == false)
				{
					throw new LtInvalidStateException("The Property " + "CommentType" + " is not valid. Set " + "CommentTypeValid = true");	
				}
				return m_CommentType; 
			}
			// The enum setter calls no restriction check: any CorrectnessEnum value is stored and
			// marks the attribute present.
			set { m_CommentType = value; m_IsValidCommentType = true; }
		}

		public bool IsValidCommentType
		{
			get { return m_IsValidCommentType; }
			set { 
				// Changing the flag resets the value to NOT_APPLICABLE through the setter before
				// storing the requested state, so an invalid CommentType never keeps a stale enum
				// value.
				if (value != m_IsValidCommentType) {
					this.CommentTypeA = Enumerations.CorrectnessEnum.NOT_APPLICABLE;
					m_IsValidCommentType = value; 
				} 
			}
		}

		/// <summary>
		/// Presence flag and storage for Role, which Init leaves valid with the value UNKNOWN.
		/// </summary>
		protected bool            m_IsValidRole            ;
		protected String          m_Role                   ;

		[AttributeInfoPrimitive("Role", "", "IsValidRole", Conversions.ConversionType.StringFromString, null, WhitespaceUtils.WhitespaceRule.Preserve, "UNKNOWN", "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]
		public String Role
		{
			get { 
				if (m_IsValidRole == false)
				{
					throw new LtInvalidStateException("The Property " + "Role" + " is not valid. Set " + "RoleValid = true");	
				}
				return m_Role; 
			}
			set 
			{ 
				// Role is checked as attribute index 4 before the flag or the value changes.
				CheckAttributeRestriction ((int) 4, (object) value);	
				value = LiquidTechnologies.Runtime.Net40.WhitespaceUtils.Preserve(value);	
				m_IsValidRole            = true; 
				m_Role                   = value; 
			}
		}

		public bool IsValidRole
		{
			get { return m_IsValidRole; }
			set { 
				if (value != m_IsValidRole) {
					// The reset value UNKNOWN is built the same way as in Init, so toggling
					// IsValidRole restores that default rather than an empty string.
					this.Role = Conversions.stringFromString("UNKNOWN", WhitespaceUtils.WhitespaceRule.Collapse);
					m_IsValidRole = value; 
				} 
			}
		}

		/// <summary>
		/// Optional child element: null means no Message element is present.
		/// </summary>
		protected TranslatableStringType m_Message;

		[ElementInfoSeqClsOpt("Message", "", XmlObjectBase.XmlElementType.ComplexTypeSimple, typeof (TranslatableStringType))]
		public TranslatableStringType Message
		{
			get { return m_Message; }
			set { 
				// A null value is stored without calling SetElementName, which receives only
				// non-null children.
				if (value == null)
				{
					m_Message = null;	
					return;
				}
				// The caller's object has its element name set to Message and is stored by
				// reference, not copied, so later changes the caller makes to it show up here.
				SetElementName (value, "Message");
				m_Message = value; 
			}
		}

		/// <summary>
		/// Optional Arguments child of type NameValuesType; null means the element is absent.
		/// </summary>
		protected NameValuesType m_Arguments;

		[ElementInfoSeqClsOpt("Arguments", "", XmlObjectBase.XmlElementType.ComplexTypeSimple, typeof (NameValuesType))]
		public NameValuesType Arguments
		{
			get { return m_Arguments; }
			set { 
				if (value == null)
				{
					m_Arguments = null;	
					return;
				}
				// As with Message, the element name is set to Arguments and the caller's object
				// itself is kept.
				SetElementName (value, "Arguments");
				m_Arguments = value; 
			}
		}

		/// <summary>
		/// A second optional TranslatableStringType child, told apart from Message only by the
		/// element name given to it in the setter.
		/// </summary>
		protected TranslatableStringType m_GradeLogMessage;

		[ElementInfoSeqClsOpt("GradeLogMessage", "", XmlObjectBase.XmlElementType.ComplexTypeSimple, typeof (TranslatableStringType))]
		public TranslatableStringType GradeLogMessage
		{
			get { return m_GradeLogMessage; }
			set { 
				if (value == null)
				{
					m_GradeLogMessage = null;	
					return;
				}
				// Setting the name here lets the same TranslatableStringType class fill either the
				// Message slot or the GradeLogMessage slot.
				SetElementName (value, "GradeLogMessage");
				m_GradeLogMessage = value; 
			}
		}

		/// <summary>
		/// Both namespace overrides return empty, matching the empty namespace in the class
		/// attribute.
		/// </summary>
		public override string Namespace
		{
			get { return ""; }
		}

		/// <summary>
		/// Returns the object itself, since this class is its own XmlObjectBase.
		/// </summary>
		public override XmlObjectBase GetBase()
		{
			return this;
		}
	}

	/// <summary>
	/// CompositeEventStartType holds a single EventId attribute, with no child elements and no text
	/// content.
	/// </summary>
	[XmlObjectInfo(XmlObjectBase.XmlElementGroupType.XsdSeq, XmlObjectBase.XmlElementType.ComplexTypeSimple, "CompositeEventStartType", "", true, false, Conversions.ConversionType.None, null, false)]
	public class CompositeEventStartType		: XmlCommonBase
	{
		public CompositeEventStartType ()
		{
			_elementName = "CompositeEventStartType";	
			Init();
		}

		public CompositeEventStartType (string elementName)
		{
			_elementName = elementName;	
			Init();
		}

		/// <summary>
		/// EventId starts empty and has no presence flag, so reading it never throws.
		/// </summary>
		protected override void Init ()
		{
			Registration.iRegistrationIndicator = 0;
			m_EventId                = "";

		}

		/// <summary>
		/// Copying one string gives a full copy, because the class has no child elements.
		/// </summary>
		public override object Clone ()
		{
			CompositeEventStartType c = new CompositeEventStartType(this._elementName);

			c.m_EventId             = this.m_EventId;

			return c;
	
		}

		protected override string TargetNamespace 
		{
			get { return ""; }	
		}

		protected String          m_EventId               ;

		[AttributeInfoPrimitive("EventId", "", Conversions.ConversionType.StringFromString, null, WhitespaceUtils.WhitespaceRule.Preserve, null, "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]
		public String EventId
		{
			get { return m_EventId; }
			set { 
				// Preserve runs before the index 0 check, in the same order as Reporter in
				// CommentType.
				value                    = LiquidTechnologies.Runtime.Net40.WhitespaceUtils.Preserve(value);	
				CheckAttributeRestriction ((int) 0, (object) value);	
				m_EventId                = value; 
			}
		}

		public override string Namespace
		{
			get { return ""; }
		}

		public override XmlObjectBase GetBase()
		{
			return this;
		}
	}

	/// <summary>
	/// First of five classes with the same shape: a value attribute, a unit enum attribute, and
	/// simple text content, marked by StringFromString in the class attribute.
	/// </summary>
	[XmlObjectInfo(XmlObjectBase.XmlElementGroupType.XsdSeq, XmlObjectBase.XmlElementType.ComplexTypeSimple, "CompressionAcceptableReleaseDepth", "", true, false, Conversions.ConversionType.StringFromString, null, false)]
	public class CompressionAcceptableReleaseDepth		: XmlCommonBase
	{
		public CompressionAcceptableReleaseDepth ()
		{
			_elementName = "CompressionAcceptableReleaseDepth";	
			Init();
		}

		public CompressionAcceptableReleaseDepth (string elementName)
		{
			_elementName = elementName;	
			Init();
		}

		/// <summary>
		/// Value and unit start absent, and the text content starts empty; only PrimitiveValue can
		/// be read before anything is assigned.
		/// </summary>
		protected override void Init ()
		{
			Registration.iRegistrationIndicator = 0;
			m_Value                  = "";
			m_IsValidValue           = false;
			m_Unit                   = Enumerations.TYPEUnit.None;
			m_IsValidUnit            = false;
			_primitiveValue          = "";
		}

		/// <summary>
		/// A field-by-field copy is complete here, since every field is a string, a bool or an
		/// enum.
		/// </summary>
		public override object Clone ()
		{
			CompressionAcceptableReleaseDepth c = new CompressionAcceptableReleaseDepth(this._elementName);

			c.m_Value               = this.m_Value;
			c.m_IsValidValue        = this.m_IsValidValue;
			c.m_Unit                = this.m_Unit;
			c.m_IsValidUnit         = this.m_IsValidUnit;
			c._primitiveValue       = this._primitiveValue;

			return c;
	
		}

		protected override string TargetNamespace 
		{
			get { return ""; }	
		}

		/// <summary>
		/// The C# property Value maps to the lower-case XML attribute value.
		/// </summary>
		protected bool            m_IsValidValue          ;
		protected String          m_Value                 ;

		[AttributeInfoPrimitive("value", "", "IsValidValue", Conversions.ConversionType.StringFromString, null, WhitespaceUtils.WhitespaceRule.Preserve, null, "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]
		public String Value
		{
			get { 
				if (m_IsValidValue == false)
				{
					throw new LtInvalidStateException("The Property " + "value" + " is not valid. Set " + "valueValid = true");	
				}
				return m_Value; 
			}
			set 
			{ 
				// The index 0 check sees the raw string, and Preserve is applied before storing.
				CheckAttributeRestriction ((int) 0, (object) value);	
				value = LiquidTechnologies.Runtime.Net40.WhitespaceUtils.Preserve(value);	
				m_IsValidValue           = true; 
				m_Value                  = value; 
			}
		}

		public bool IsValidValue
		{
			get { return m_IsValidValue; }
			set { 
				// Toggling resets Value to an empty string through the setter; for example, going
				// from a valid 5 to false leaves an empty string marked invalid.
				if (value != m_IsValidValue) {
					this.Value = "";
					m_IsValidValue           = value; 
				} 
			}
		}

		protected bool						  m_IsValidUnit;
		protected Enumerations.TYPEUnit      m_Unit;

		/// <summary>
		/// Unlike CommentType, the unit attribute declares no default string, and Init uses
		/// TYPEUnit.None as a placeholder while the flag is false.
		/// </summary>
		[AttributeInfoEnum("unit", "", "IsValidUnit", typeof (Enumerations), "TYPEUnitFromString", "TYPEUnitToString", null)]
		public Enumerations.TYPEUnit Unit
		{
			get { 
				if (m_IsValidUnit == false)
				{
					throw new LtInvalidStateException("The Property " + "unit" + " is not valid. Set " + "unitValid = true");	
				}
				return m_Unit; 
			}
			// No restriction check runs for the enum; assigning any TYPEUnit, None included, marks
			// unit present.
			set { m_Unit = value; m_IsValidUnit = true; }
		}

		public bool IsValidUnit
		{
			get { return m_IsValidUnit; }
			set { 
				if (value != m_IsValidUnit) {
					// Toggling leaves Unit at None in either direction, with only the flag
					// differing.
					this.Unit = Enumerations.TYPEUnit.None;
					m_IsValidUnit = value; 
				} 
			}
		}

		/// <summary>
		/// _primitiveValue holds the element's text content, separate from the value attribute, and
		/// has no presence flag.
		/// </summary>
		protected String          _primitiveValue         ;

		public string PrimitiveValue
		{
			get { return _primitiveValue; }
			// Every assignment passes through WhitespaceUtils.Preserve, the same call used by the
			// attribute setters.
			set { _primitiveValue = WhitespaceUtils.Preserve(value); }
		}

		public override string Namespace
		{
			get { return ""; }
		}

		/// <summary>
		/// The object serves as its own XmlObjectBase, like the other classes here.
		/// </summary>
		public override XmlObjectBase GetBase()
		{
			return this;
		}
	}

	/// <summary>
	/// Same layout as CompressionAcceptableReleaseDepth, differing only in the element name used by
	/// the class attribute and the constructor.
	/// </summary>
	[XmlObjectInfo(XmlObjectBase.XmlElementGroupType.XsdSeq, XmlObjectBase.XmlElementType.ComplexTypeSimple, "CompressionAcceptableReleaseForce", "", true, false, Conversions.ConversionType.StringFromString, null, false)]
	public class CompressionAcceptableReleaseForce		: XmlCommonBase
	{
		public CompressionAcceptableReleaseForce ()
		{
			_elementName = "CompressionAcceptableReleaseForce";	
			Init();
		}

		public CompressionAcceptableReleaseForce (string elementName)
		{
			_elementName = elementName;	
			Init();
		}

		/// <summary>
		/// Value and unit start absent, and the text content starts empty.
		/// </summary>
		protected override void Init ()
		{
			Registration.iRegistrationIndicator = 0;
			m_Value                  = "";
			m_IsValidValue           = false;
			m_Unit                   = Enumerations.TYPEUnit.None;
			m_IsValidUnit            = false;
			_primitiveValue          = "";
		}

		/// <summary>
		/// Copies all five fields, so the clone matches the source in both presence flags and text
		/// content.
		/// </summary>
		public override object Clone ()
		{
			CompressionAcceptableReleaseForce c = new CompressionAcceptableReleaseForce(this._elementName);

			c.m_Value               = this.m_Value;
			c.m_IsValidValue        = this.m_IsValidValue;
			c.m_Unit                = this.m_Unit;
			c.m_IsValidUnit         = this.m_IsValidUnit;
			c._primitiveValue       = this._primitiveValue;

			return c;
	
		}

		protected override string TargetNamespace 
		{
			get { return ""; }	
		}

		protected bool            m_IsValidValue          ;
		protected String          m_Value                 ;

		[AttributeInfoPrimitive("value", "", "IsValidValue", Conversions.ConversionType.StringFromString, null, WhitespaceUtils.WhitespaceRule.Preserve, null, "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]
		public String Value
		{
			get { 
				if (m_IsValidValue == false)
				{
					throw new LtInvalidStateException("The Property " + "value" + " is not valid. Set " + "valueValid = true");	
				}
				return m_Value; 
			}
			set 
			{ 
				// The index 0 check runs on the raw value before Preserve and before the flag is
				// raised.
				CheckAttributeRestriction ((int) 0, (object) value);	
				value = LiquidTechnologies.Runtime.Net40.WhitespaceUtils.Preserve(value);	
				m_IsValidValue           = true; 
				m_Value                  = value; 
			}
		}

		public bool IsValidValue
		{
			get { return m_IsValidValue; }
			set { 
				// A reset through the setter leaves an empty Value whichever way the flag is
				// changed.
				if (value != m_IsValidValue) {
					this.Value = "";
					m_IsValidValue           = value; 
				} 
			}
		}

		protected bool						  m_IsValidUnit;
		protected Enumerations.TYPEUnit      m_Unit;

		/// <summary>
		/// The unit attribute has no declared default; TYPEUnit.None stands in while it is absent.
		/// </summary>
		[AttributeInfoEnum("unit", "", "IsValidUnit", typeof (Enumerations), "TYPEUnitFromString", "TYPEUnitToString", null)]
		public Enumerations.TYPEUnit Unit
		{
			get { 
				if (m_IsValidUnit == false)
				{
					throw new LtInvalidStateException("The Property " + "unit" + " is not valid. Set " + "unitValid = true");	
				}
				return m_Unit; 
			}
			set { m_Unit = value; m_IsValidUnit = true; }
		}

		public bool IsValidUnit
		{
			get { return m_IsValidUnit; }
			set { 
				if (value != m_IsValidUnit) {
					this.Unit = Enumerations.TYPEUnit.None;
					m_IsValidUnit = value; 
				} 
			}
		}

		/// <summary>
		/// Text content of the element, always readable and independent of the two attribute flags.
		/// </summary>
		protected String          _primitiveValue         ;

		public string PrimitiveValue
		{
			get { return _primitiveValue; }
			set { _primitiveValue = WhitespaceUtils.Preserve(value); }
		}

		public override string Namespace
		{
			get { return ""; }
		}

		public override XmlObjectBase GetBase()
		{
			return this;
		}
	}

	/// <summary>
	/// Same value, unit and text layout as the two classes above, under the element name
	/// CompressionDepthMax.
	/// </summary>
	[XmlObjectInfo(XmlObjectBase.XmlElementGroupType.XsdSeq, XmlObjectBase.XmlElementType.ComplexTypeSimple, "CompressionDepthMax", "", true, false, Conversions.ConversionType.StringFromString, null, false)]
	public class CompressionDepthMax		: XmlCommonBase
	{
		public CompressionDepthMax ()
		{
			_elementName = "CompressionDepthMax";	
			Init();
		}

		public CompressionDepthMax (string elementName)
		{
			_elementName = elementName;	
			Init();
		}

		/// <summary>
		/// Both attributes start absent, so Value and Unit throw until they are set.
		/// </summary>
		protected override void Init ()
		{
			Registration.iRegistrationIndicator = 0;
			m_Value                  = "";
			m_IsValidValue           = false;
			m_Unit                   = Enumerations.TYPEUnit.None;
			m_IsValidUnit            = false;
			_primitiveValue          = "";
		}

		public override object Clone ()
		{
			CompressionDepthMax c = new CompressionDepthMax(this._elementName);

			c.m_Value               = this.m_Value;
			c.m_IsValidValue        = this.m_IsValidValue;
			c.m_Unit                = this.m_Unit;
			c.m_IsValidUnit         = this.m_IsValidUnit;
			c._primitiveValue       = this._primitiveValue;

			return c;
	
		}

		protected override string TargetNamespace 
		{
			get { return ""; }	
		}

		protected bool            m_IsValidValue          ;
		protected String          m_Value                 ;

		[AttributeInfoPrimitive("value", "", "IsValidValue", Conversions.ConversionType.StringFromString, null, WhitespaceUtils.WhitespaceRule.Preserve, null, "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]
		public String Value
		{
			get { 
				if (m_IsValidValue == false)
				{
					throw new LtInvalidStateException("The Property " + "value" + " is not valid. Set " + "valueValid = true");	
				}
				return m_Value; 
			}
			set 
			{ 
				// A value that fails the index 0 check leaves both the previous value and its flag
				// unchanged.
				CheckAttributeRestriction ((int) 0, (object) value);	
				value = LiquidTechnologies.Runtime.Net40.WhitespaceUtils.Preserve(value);	
				m_IsValidValue           = true; 
				m_Value                  = value; 
			}
		}

		public bool IsValidValue
		{
			get { return m_IsValidValue; }
			set { 
				if (value != m_IsValidValue) {
					this.Value = "";
					m_IsValidValue           = value; 
				} 
			}
		}

		protected bool						  m_IsValidUnit;
		protected Enumerations.TYPEUnit      m_Unit;

		/// <summary>
		/// Enum attribute converted by TYPEUnitFromString and TYPEUnitToString, with IsValidUnit as
		/// its presence flag.
		/// </summary>
		[AttributeInfoEnum("unit", "", "IsValidUnit", typeof (Enumerations), "TYPEUnitFromString", "TYPEUnitToString", null)]
		public Enumerations.TYPEUnit Unit
		{
			get { 
				if (m_IsValidUnit == false)
				{
					throw new LtInvalidStateException("The Property " + "unit" + " is not valid. Set " + "unitValid = true");	
				}
				return m_Unit; 
			}
			set { m_Unit = value; m_IsValidUnit = true; }
		}

		public bool IsValidUnit
		{
			get { return m_IsValidUnit; }
			set { 
				if (value != m_IsValidUnit) {
					this.Unit = Enumerations.TYPEUnit.None;
					m_IsValidUnit = value; 
				} 
			}
		}

		/// <summary>
		/// Text content, kept apart from the value attribute and never flagged as absent.
		/// </summary>
		protected String          _primitiveValue         ;

		public string PrimitiveValue
		{
			get { return _primitiveValue; }
			set { _primitiveValue = WhitespaceUtils.Preserve(value); }
		}

		public override string Namespace
		{
			get { return ""; }
		}

		public override XmlObjectBase GetBase()
		{
			return this;
		}
	}

	/// <summary>
	/// Same layout again, under the element name CompressionDepthMin.
	/// </summary>
	[XmlObjectInfo(XmlObjectBase.XmlElementGroupType.XsdSeq, XmlObjectBase.XmlElementType.ComplexTypeSimple, "CompressionDepthMin", "", true, false, Conversions.ConversionType.StringFromString, null, false)]
	public class CompressionDepthMin		: XmlCommonBase
	{
		public CompressionDepthMin ()
		{
			_elementName = "CompressionDepthMin";	
			Init();
		}

		public CompressionDepthMin (string elementName)
		{
			_elementName = elementName;	
			Init();
		}

		protected override void Init ()
		{
			Registration.iRegistrationIndicator = 0;
			m_Value                  = "";
			m_IsValidValue           = false;
			m_Unit                   = Enumerations.TYPEUnit.None;
			m_IsValidUnit            = false;
			_primitiveValue          = "";
		}

		/// <summary>
		/// The clone is built with the source's element name, so a renamed instance stays renamed
		/// after copying.
		/// </summary>
		public override object Clone ()
		{
			CompressionDepthMin c = new CompressionDepthMin(this._elementName);

			c.m_Value               = this.m_Value;
			c.m_IsValidValue        = this.m_IsValidValue;
			c.m_Unit                = this.m_Unit;
			c.m_IsValidUnit         = this.m_IsValidUnit;
			c._primitiveValue       = this._primitiveValue;

			return c;
	
		}

		protected override string TargetNamespace 
		{
			get { return ""; }	
		}

		protected bool            m_IsValidValue          ;
		protected String          m_Value                 ;

		[AttributeInfoPrimitive("value", "", "IsValidValue", Conversions.ConversionType.StringFromString, null, WhitespaceUtils.WhitespaceRule.Preserve, null, "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]
		public String Value
		{
			get { 
				if (m_IsValidValue == false)
				{
					throw new LtInvalidStateException("The Property " + "value" + " is not valid. Set " + "valueValid = true");	
				}
				return m_Value; 
			}
			set 
			{ 
				// The check sees the raw value, and the stored value is the Preserve result.
				CheckAttributeRestriction ((int) 0, (object) value);	
				value = LiquidTechnologies.Runtime.Net40.WhitespaceUtils.Preserve(value);	
				m_IsValidValue           = true; 
				m_Value                  = value; 
			}
		}

		public bool IsValidValue
		{
			get { return m_IsValidValue; }
			set { 
				if (value != m_IsValidValue) {
					this.Value = "";
					m_IsValidValue           = value; 
				} 
			}
		}

		protected bool						  m_IsValidUnit;
		protected Enumerations.TYPEUnit      m_Unit;

		/// <summary>
		/// Reading unit before it is assigned throws, even though the field holds None.
		/// </summary>
		[AttributeInfoEnum("unit", "", "IsValidUnit", typeof (Enumerations), "TYPEUnitFromString", "TYPEUnitToString", null)]
		public Enumerations.TYPEUnit Unit
		{
			get { 
				if (m_IsValidUnit == false)
				{
					throw new LtInvalidStateException("The Property " + "unit" + " is not valid. Set " + "unitValid = true");	
				}
				return m_Unit; 
			}
			set { m_Unit = value; m_IsValidUnit = true; }
		}

		public bool IsValidUnit
		{
			get { return m_IsValidUnit; }
			set { 
				if (value != m_IsValidUnit) {
					this.Unit = Enumerations.TYPEUnit.None;
					m_IsValidUnit = value; 
				} 
			}
		}

		/// <summary>
		/// Starts empty in Init and is copied as-is by Clone.
		/// </summary>
		protected String          _primitiveValue         ;

		public string PrimitiveValue
		{
			get { return _primitiveValue; }
			set { _primitiveValue = WhitespaceUtils.Preserve(value); }
		}

		public override string Namespace
		{
			get { return ""; }
		}

		public override XmlObjectBase GetBase()
		{
			return this;
		}
	}

	/// <summary>
	/// Last class with the value, unit and text layout, under the element name
	/// CompressionDetectDepth.
	/// </summary>
	[XmlObjectInfo(XmlObjectBase.XmlElementGroupType.XsdSeq, XmlObjectBase.XmlElementType.ComplexTypeSimple, "CompressionDetectDepth", "", true, false, Conversions.ConversionType.StringFromString, null, false)]
	public class CompressionDetectDepth		: XmlCommonBase
	{
		public CompressionDetectDepth ()
		{
			_elementName = "CompressionDetectDepth";	
			Init();
		}

		public CompressionDetectDepth (string elementName)
		{
			_elementName = elementName;	
			Init();
		}

		/// <summary>
		/// Resets both attributes to absent and the text content to empty, as in the four classes
		/// above.
		/// </summary>
		protected override void Init ()
		{
			Registration.iRegistrationIndicator = 0;
			m_Value                  = "";
			m_IsValidValue           = false;
			m_Unit                   = Enumerations.TYPEUnit.None;
			m_IsValidUnit            = false;
			_primitiveValue          = "";
		}

		public override object Clone ()
		{
			CompressionDetectDepth c = new CompressionDetectDepth(this._elementName);

			c.m_Value               = this.m_Value;
			c.m_IsValidValue        = this.m_IsValidValue;
			c.m_Unit                = this.m_Unit;
			c.m_IsValidUnit         = this.m_IsValidUnit;
			c._primitiveValue       = this._primitiveValue;

			return c;
	
		}

		protected override string TargetNamespace 
		{
			get { return ""; }	
		}

		protected bool            m_IsValidValue          ;
		protected String          m_Value                 ;

		[AttributeInfoPrimitive("value", "", "IsValidValue", Conversions.ConversionType.StringFromString, null, WhitespaceUtils.WhitespaceRule.Preserve, null, "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]
		public String Value
		{
			get { 
				if (m_IsValidValue == false)
				{
					throw new LtInvalidStateException("The Property " + "value" + " is not valid. Set " + "valueValid = true");	
				}
				return m_Value; 
			}
			set 
			{ 
				// Index 0 refers to the value attribute, the only attribute in this class that
				// goes through CheckAttributeRestriction.
				CheckAttributeRestriction ((int) 0, (object) value);	
				value = LiquidTechnologies.Runtime.Net40.WhitespaceUtils.Preserve(value);	
				m_IsValidValue           = true; 
				m_Value                  = value; 
			}
		}

		public bool IsValidValue
		{
			get { return m_IsValidValue; }
			set { 
				if (value != m_IsValidValue) {
					this.Value = "";
					m_IsValidValue           = value; 
				} 
			}
		}

		protected bool						  m_IsValidUnit;
		protected Enumerations.TYPEUnit      m_Unit;

		[AttributeInfoEnum("unit", "", "IsValidUnit", typeof (Enumerations), "TYPEUnitFromString", "TYPEUnitToString", null)]
		public Enumerations.TYPEUnit Unit
		{
			get { 
				if (m_IsValidUnit == false)
				{
					throw new LtInvalidStateException("The Property " + "unit" + " is not valid. Set " + "unitValid = true");	
				}
				return m_Unit; 
			}
			set { m_Unit = value; m_IsValidUnit = true; }
		}

		public bool IsValidUnit
		{
			get { return m_IsValidUnit; }
			set { 
				// Same toggle rule as IsValidValue: only a change of state resets Unit to None.
				if (value != m_IsValidUnit) {
					this.Unit = Enumerations.TYPEUnit.None;
					m_IsValidUnit = value; 
				} 
			}
		}

		/// <summary>
		/// Text content with no presence flag, so PrimitiveValue never throws.
		/// </summary>
		protected String          _primitiveValue         ;

		public string PrimitiveValue
		{
			get { return _primitiveValue; }
			set { _primitiveValue = WhitespaceUtils.Preserve(value); }
		}

		public override string Namespace
		{
			get { return ""; }
		}

		/// <summary>
		/// GetBase returns this instance, as in every class above.
		/// </summary>
		public override XmlObjectBase GetBase()
		{
			return this;
		}
	}
}
