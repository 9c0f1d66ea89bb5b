/*
 * Models one response entry as an XML object with ten attributes and three optional child
 * elements. Id and DataType are plain strings that are always readable. Every other attribute
 * pairs a value field with an IsValid flag: its getter throws LtInvalidStateException while the
 * flag is false, and assigning a value sets the flag. Deprecated and ConfigurationOnly start valid
 * as false, and the others start invalid. Child objects are stored by reference and renamed on
 * assignment, and Clone copies every attribute and flag and deep-clones each child that is
 * present.
 */
using System;
using LiquidTechnologies.Runtime.Silverlight50;
using Zalrevel.ManikinCapabilities;

namespace Zalrevel.ManikinCapabilitiesLib
{
/// <summary>
/// Declares the type as a complex XML element whose children form a sequence, in the same namespace
/// that Namespace and TargetNamespace return.
/// </summary>
[XmlObjectInfo( XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Complex, "ResponseType", "http://www.zalrevel.com/ManikinCapabilities", false, false )]
public class ResponseType : XmlCommonBase
{
#region Data Members

	/// <summary>
	/// Id and DataType have no validity flag: they start as empty strings and their getters never
	/// throw.
	/// </summary>
	protected string m_Id;
	protected string m_DataType;
	/// <summary>
	/// Each m_IsValid flag records whether its paired field holds a set value; the value field
	/// alone cannot tell, because false, 0 and 0.0 are also legal values.
	/// </summary>
	protected bool m_IsValidDecimals = false;
	protected int m_Decimals;
	protected bool m_IsValidCanBeSetRelative = false;
	protected bool m_CanBeSetRelative;
	protected bool m_IsValidReadOnly = false;
	protected bool m_ReadOnly;
	protected bool m_IsValidDeprecated = false;
	protected bool m_Deprecated;
	protected bool m_IsValidSignificantChange = false;
	protected double m_SignificantChange;
	protected bool m_IsValidConfigurationOnly = false;
	protected bool m_ConfigurationOnly;
	protected bool m_IsValidIsTrendMinFor = false;
	protected string m_IsTrendMinFor;
	protected bool m_IsValidIsTrendMaxFor = false;
	protected string m_IsTrendMaxFor;

	/// <summary>
	/// Optional child objects; null means the element is absent.
	/// </summary>
	protected MapEnumToNumericsType m_EnumToNumericMap;
	protected ResponseType_Choice m_ResponseType_Choice;
	protected ManikinsType m_NotSupportedOn;

#endregion //Data Members
#region Constructor

	/// <summary>
	/// The parameterless form names the element after the type; the other form lets a parent give
	/// it the tag it appears under, which Clone uses to keep the original's name.
	/// </summary>
	public ResponseType()
	{
		_elementName = "ResponseType";
		Init();
	}

	public ResponseType( string elementName )
	{
		_elementName = elementName;
		Init();
	}

	/// <summary>
	/// Resets every field to its starting state and is called by both constructors. A new object
	/// therefore reads Deprecated and ConfigurationOnly as false, while Decimals, CanBeSetRelative,
	/// readonly_, SignificantChange, IsTrendMinFor and IsTrendMaxFor throw until they are set.
	/// </summary>
	protected override void Init()
	{
		Registration.iRegistrationIndicator = 0;
		m_Id = "";
		m_DataType = "";
		m_Decimals = 0;
		m_IsValidDecimals = false;
		m_CanBeSetRelative = false;
		m_IsValidCanBeSetRelative = false;
		m_ReadOnly = false;
		m_IsValidReadOnly = false;
		// Parsed from the same "false" text that the Deprecated attribute declares as its default,
		// so the starting value and the declared default agree.
		m_Deprecated = Conversions.booleanFromString( "false", WhitespaceUtils.WhitespaceRule.collapse );
		m_IsValidDeprecated = true;
		m_SignificantChange = 0.0;
		m_IsValidSignificantChange = false;
		m_ConfigurationOnly = Conversions.booleanFromString( "false", WhitespaceUtils.WhitespaceRule.collapse );
		m_IsValidConfigurationOnly = true;
		m_IsTrendMinFor = "";
		m_IsValidIsTrendMinFor = false;
		m_IsTrendMaxFor = "";
		m_IsValidIsTrendMaxFor = false;
		m_EnumToNumericMap = null;
		m_ResponseType_Choice = null;
		m_NotSupportedOn = null;
	}

#endregion //Constructor
#region Clone Method

	/// <summary>
	/// Builds a copy under the same element name. Value fields and flags are copied directly, so an
	/// unset attribute stays unset in the copy. Each child that is present is cloned, so edits to
	/// the copy's children don't reach this object.
	/// </summary>
	public override object Clone()
	{
		ResponseType clone = new ResponseType( _elementName );
		clone.m_Id = m_Id;
		clone.m_DataType = m_DataType;
		clone.m_Decimals = m_Decimals;
		clone.m_IsValidDecimals = m_IsValidDecimals;
		clone.m_CanBeSetRelative = m_CanBeSetRelative;
		clone.m_IsValidCanBeSetRelative = m_IsValidCanBeSetRelative;
		clone.m_ReadOnly = m_ReadOnly;
		clone.m_IsValidReadOnly = m_IsValidReadOnly;
		clone.m_Deprecated = m_Deprecated;
		clone.m_IsValidDeprecated = m_IsValidDeprecated;
		clone.m_SignificantChange = m_SignificantChange;
		clone.m_IsValidSignificantChange = m_IsValidSignificantChange;
		clone.m_ConfigurationOnly = m_ConfigurationOnly;
		clone.m_IsValidConfigurationOnly = m_IsValidConfigurationOnly;
		clone.m_IsTrendMinFor = m_IsTrendMinFor;
		clone.m_IsValidIsTrendMinFor = m_IsValidIsTrendMinFor;
		clone.m_IsTrendMaxFor = m_IsTrendMaxFor;
		clone.m_IsValidIsTrendMaxFor = m_IsValidIsTrendMaxFor;
		clone.m_EnumToNumericMap = null;
		if( m_EnumToNumericMap != null )
		{
			clone.m_EnumToNumericMap = (MapEnumToNumericsType)m_EnumToNumericMap.Clone();
		}
		clone.m_ResponseType_Choice = null;
		if( m_ResponseType_Choice != null )
		{
			clone.m_ResponseType_Choice = (ResponseType_Choice)m_ResponseType_Choice.Clone();
		}
		clone.m_NotSupportedOn = null;
		if( m_NotSupportedOn != null )
		{
			clone.m_NotSupportedOn = (ManikinsType)m_NotSupportedOn.Clone();
		}
		return clone;
	}

#endregion //Clone Method
#region Target Namespace Property

	protected override string TargetNamespace
	{
		get
		{
			return "http://www.zalrevel.com/ManikinCapabilities";
		}
	}

#endregion //Target Namespace Property
#region AttributeAccess

#region Id Property
	[AttributeInfoPrimitive("Id", "", Conversions.ConversionType.String, null, WhitespaceUtils.WhitespaceRule.preserve, null, "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]
	public System.String Id
	{
		get
		{
			return m_Id;
		}
		set
		{
			// The whitespace rule is applied before the restriction check, so the check sees the
			// form that will be stored.
			value = WhitespaceUtils.Preserve(value);
			// Index 0 selects this attribute's restriction; the indices 0 to 9 in this class
			// follow the declaration order of the attributes.
			CheckAttributeRestriction(0, value);
			m_Id = value;
		}
	}
#endregion //Id Property

#region DataType Property
	[AttributeInfoPrimitive("DataType", "", Conversions.ConversionType.String, null, WhitespaceUtils.WhitespaceRule.preserve, null, "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]
	public System.String DataType
	{
		get
		{
			return m_DataType;
		}
		set
		{
			value = WhitespaceUtils.Preserve(value);
			CheckAttributeRestriction(1, value);
			m_DataType = value;
		}
	}
#endregion //DataType Property

#region Decimals Property
	/// <summary>
	/// The third argument names IsValidDecimals as the flag paired with this optional attribute.
	/// </summary>
	[AttributeInfoPrimitive("Decimals", "", "IsValidDecimals", Conversions.ConversionType.Int, null, WhitespaceUtils.WhitespaceRule.collapse, null, "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]
	public int Decimals
	{
		get
		{
			// Reading before any value is set, or after IsValidDecimals was set to false, throws
			// instead of returning a stale 0.
			if(! m_IsValidDecimals ) throw new LtInvalidStateException("The Property Decimals is not valid. Set DecimalsValid = true");
			return m_Decimals;
		}
		set
		{
			CheckAttributeRestriction(2, value);
			// Setting a value also marks it valid, so callers need no separate flag assignment.
			m_IsValidDecimals = true;
			m_Decimals = value;
		}
	}
	public bool IsValidDecimals
	{
		get
		{
			return m_IsValidDecimals;
		}
		set
		{
			// Only a change of state does anything. Suppose Decimals is 5. Setting IsValidDecimals
			// to false goes through the Decimals setter (value 0, flag true) and then stores
			// false, so the 5 is gone and the getter throws. Setting it to true from false leaves
			// Decimals readable as 0. Setting it to true when it is already true keeps the 5.
			if( value != m_IsValidDecimals )
			{
				// Going through the property rather than the field also runs restriction check 2
				// on the value 0.
				Decimals = 0;
				m_IsValidDecimals = value;
			}
		}
	}
#endregion //Decimals Property

#region CanBeSetRelative Property
	[AttributeInfoPrimitive("CanBeSetRelative", "", "IsValidCanBeSetRelative", Conversions.ConversionType.Bool, null, WhitespaceUtils.WhitespaceRule.collapse, null, "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]
	public bool CanBeSetRelative
	{
		get
		{
			if(! m_IsValidCanBeSetRelative ) throw new LtInvalidStateException("The Property CanBeSetRelative is not valid. Set CanBeSetRelativeValid = true");
			return m_CanBeSetRelative;
		}
		set
		{
			CheckAttributeRestriction(3, value);
			m_IsValidCanBeSetRelative = true;
			m_CanBeSetRelative = value;
		}
	}
	public bool IsValidCanBeSetRelative
	{
		get
		{
			return m_IsValidCanBeSetRelative;
		}
		set
		{
			if( value != m_IsValidCanBeSetRelative )
			{
				// Same pattern as IsValidDecimals: a change of state resets the value to false
				// before the flag takes the requested state.
				CanBeSetRelative = false;
				m_IsValidCanBeSetRelative = value;
			}
		}
	}
#endregion //CanBeSetRelative Property

#region readonly_ Property
	/// <summary>
	/// The XML attribute is named ReadOnly, while the property is readonly_ and its flag is
	/// IsValidReadOnly.
	/// </summary>
	[AttributeInfoPrimitive("ReadOnly", "", "IsValidReadOnly", Conversions.ConversionType.Bool, null, WhitespaceUtils.WhitespaceRule.collapse, null, "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]
	public bool readonly_
	{
		get
		{
			if(! m_IsValidReadOnly ) throw new LtInvalidStateException("The Property readonly_ is not valid. Set readonly_Valid = true");
			return m_ReadOnly;
		}
		set
		{
			CheckAttributeRestriction(4, value);
			m_IsValidReadOnly = true;
			m_ReadOnly = value;
		}
	}
	public bool IsValidReadOnly
	{
		get
		{
			return m_IsValidReadOnly;
		}
		set
		{
			if( value != m_IsValidReadOnly )
			{
				readonly_ = false;
				m_IsValidReadOnly = value;
			}
		}
	}
#endregion //readonly_ Property

#region Deprecated Property
	/// <summary>
	/// Unlike the other optional attributes, this one carries "false" as its declared default,
	/// matching Init.
	/// </summary>
	[AttributeInfoPrimitive("Deprecated", "", "IsValidDeprecated", Conversions.ConversionType.Bool, null, WhitespaceUtils.WhitespaceRule.collapse, "false", "",  "-1", "-1", "", "", "", "", "-1", "-1", "-1")]
	public bool Deprecated
	{
		get
		{
			if(! m_IsValidDeprecated ) throw new LtInvalidStateException("The Property Deprecated is not valid. Set DeprecatedValid = true");
			return m_Deprecated;
		}
		set
		{
			CheckAttributeRestriction(5, value);
			m_IsValidDeprecated = true;
			m_Deprecated = value;
		}
	}
	public bool IsValidDeprecated
	{
		get
		{
			return m_IsValidDeprecated;
		}
		set
		{
			if( value != m_IsValidDeprecated )
			{
				// Resetting restores the declared default false, so turning the flag back on
				// yields the same value a new object has.
				Deprecated = Conversions.booleanFromString( "false", WhitespaceUtils.WhitespaceRule.collapse );
				m_IsValidDeprecated = value;
			}
		}
	}
#endregion //Deprecated Property

#region SignificantChange Property
	[AttributeInfoPrimitive("SignificantChange", "", "IsValidSignificantChange", Conversions.ConversionType.Double, null, WhitespaceUtils.WhitespaceRule.collapse, null, "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]
	public double SignificantChange
	{
		get
		{
			if(! m_IsValidSignificantChange ) throw new LtInvalidStateException("The Property SignificantChange is not valid. Set SignificantChangeValid = true");
			return m_SignificantChange;
		}
		set
		{
			CheckAttributeRestriction(6, value);
			m_IsValidSignificantChange = true;
			m_SignificantChange = value;
		}
	}
	public bool IsValidSignificantChange
	{
		get
		{
			return m_IsValidSignificantChange;
		}
		set
		{
			if( value != m_IsValidSignificantChange )
			{
				// A change of state resets the value to 0.0, so re-enabling the flag does not
				// bring back an old value.
				SignificantChange = 0.0;
				m_IsValidSignificantChange = value;
			}
		}
	}
#endregion //SignificantChange Property

#region ConfigurationOnly Property
	[AttributeInfoPrimitive("ConfigurationOnly", "", "IsValidConfigurationOnly", Conversions.ConversionType.Bool, null, WhitespaceUtils.WhitespaceRule.collapse, "false", "",  "-1", "-1", "", "", "", "", "-1", "-1", "-1")]
	public bool ConfigurationOnly
	{
		get
		{
			if(! m_IsValidConfigurationOnly ) throw new LtInvalidStateException("The Property ConfigurationOnly is not valid. Set ConfigurationOnlyValid = true");
			return m_ConfigurationOnly;
		}
		set
		{
			CheckAttributeRestriction(7, value);
			m_IsValidConfigurationOnly = true;
			m_ConfigurationOnly = value;
		}
	}
	public bool IsValidConfigurationOnly
	{
		get
		{
			return m_IsValidConfigurationOnly;
		}
		set
		{
			if( value != m_IsValidConfigurationOnly )
			{
				// Resets to the declared default false, as the Deprecated flag does.
				ConfigurationOnly = Conversions.booleanFromString( "false", WhitespaceUtils.WhitespaceRule.collapse );
				m_IsValidConfigurationOnly = value;
			}
		}
	}
#endregion //ConfigurationOnly Property

#region IsTrendMinFor Property
	[AttributeInfoPrimitive("IsTrendMinFor", "", "IsValidIsTrendMinFor", Conversions.ConversionType.String, null, WhitespaceUtils.WhitespaceRule.preserve, null, "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]
	public System.String IsTrendMinFor
	{
		get
		{
			if(! m_IsValidIsTrendMinFor ) throw new LtInvalidStateException("The Property IsTrendMinFor is not valid. Set IsTrendMinForValid = true");
			return m_IsTrendMinFor;
		}
		set
		{
			CheckAttributeRestriction(8, value);
			// Here the restriction check runs on the incoming value and Preserve is applied
			// afterwards, the reverse of the order used in the Id and DataType setters.
			value = WhitespaceUtils.Preserve(value);
			m_IsValidIsTrendMinFor = true;
			m_IsTrendMinFor = value;
		}
	}
	public bool IsValidIsTrendMinFor
	{
		get
		{
			return m_IsValidIsTrendMinFor;
		}
		set
		{
			if( value != m_IsValidIsTrendMinFor )
			{
				// Resets to an empty string, which passes through restriction check 8 and Preserve
				// inside the setter before the flag takes the requested state.
				IsTrendMinFor = "";
				m_IsValidIsTrendMinFor = value;
			}
		}
	}
#endregion //IsTrendMinFor Property

#region IsTrendMaxFor Property
	[AttributeInfoPrimitive("IsTrendMaxFor", "", "IsValidIsTrendMaxFor", Conversions.ConversionType.String, null, WhitespaceUtils.WhitespaceRule.preserve, null, "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]
	public System.String IsTrendMaxFor
	{
		get
		{
			if(! m_IsValidIsTrendMaxFor ) throw new LtInvalidStateException("The Property IsTrendMaxFor is not valid. Set IsTrendMaxForValid = true");
			return m_IsTrendMaxFor;
		}
		set
		{
			CheckAttributeRestriction(9, value);
			value = WhitespaceUtils.Preserve(value);
			m_IsValidIsTrendMaxFor = true;
			m_IsTrendMaxFor = value;
		}
	}
	public bool IsValidIsTrendMaxFor
	{
		get
		{
			return m_IsValidIsTrendMaxFor;
		}
		set
		{
			if( value != m_IsValidIsTrendMaxFor )
			{
				// Same reset as IsValidIsTrendMinFor, running restriction check 9 on the empty
				// string.
				IsTrendMaxFor = "";
				m_IsValidIsTrendMaxFor = value;
			}
		}
	}
#endregion //IsTrendMaxFor Property

#endregion //AttributeAccess

#region Element Access

#region EnumToNumericMap Property
	/// <summary>
	/// Optional complex child within the sequence.
	/// </summary>
	[ ElementInfoSeqClsOpt( "EnumToNumericMap", "", XmlObjectBase.XmlElementType.Complex, typeof(MapEnumToNumericsType) ) ]
	public MapEnumToNumericsType EnumToNumericMap
	{
		get
		{
			return m_EnumToNumericMap;
		}
		set
		{
			// Null removes the child; SetElementName is skipped because there is no object to
			// rename.
			if( value == null )
			{
				m_EnumToNumericMap = null;
				return;
			}
			// Renames the assigned object to EnumToNumericMap, so an object built under another
			// name is written under this tag; the same instance is stored, not a copy.
			SetElementName( value, "EnumToNumericMap" );
			m_EnumToNumericMap = value;
		}
	}
#endregion //EnumToNumericMap Property
#region ResponseType_Choice Property
	[ ElementInfoSeqClsOpt( "ResponseType_Choice", "", XmlObjectBase.XmlElementType.Group, typeof(ResponseType_Choice) ) ]
	public ResponseType_Choice ResponseType_Choice
	{
		get
		{
			return m_ResponseType_Choice;
		}
		set
		{
			if( value == null )
			{
				m_ResponseType_Choice = null;
				return;
			}
			// There is no SetElementName call here, because the attribute marks this child as a
			// group rather than a complex element of its own.
			m_ResponseType_Choice = value;
		}
	}
#endregion //ResponseType_Choice Property
#region NotSupportedOn Property
	[ ElementInfoSeqClsOpt( "NotSupportedOn", "", XmlObjectBase.XmlElementType.Complex, typeof(ManikinsType) ) ]
	public ManikinsType NotSupportedOn
	{
		get
		{
			return m_NotSupportedOn;
		}
		set
		{
			if( value == null )
			{
				m_NotSupportedOn = null;
				return;
			}
			// Renames the assigned object to NotSupportedOn and keeps that same instance.
			SetElementName( value, "NotSupportedOn" );
			m_NotSupportedOn = value;
		}
	}

#endregion //NotSupportedOn Property
#endregion //Element Access
#region Namespace Property

	/// <summary>
	/// Returns the same namespace as TargetNamespace.
	/// </summary>
	public override string Namespace
	{
	    get
		{
			return "http://www.zalrevel.com/ManikinCapabilities";
					}
	}
#endregion //Namespace Property
#region GetBase Method

	/// <summary>
	/// Returns this object itself as its base XML object.
	/// </summary>
	public override XmlObjectBase GetBase() { return this; }

#endregion //GetBase Method
}

} // End Namespace
