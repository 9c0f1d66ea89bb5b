/*
 * Represents one sensor as an XML element with an Id attribute and an optional NotSupportedOn
 * child holding a ManikinsType. Id starts as an empty string and has no validity flag. The child
 * starts null, is renamed when assigned, and is deep-cloned by Clone.
 */
using System;
using LiquidTechnologies.Runtime.Silverlight50;
using Zalrevel.ManikinCapabilities;

namespace Zalrevel.ManikinCapabilitiesLib
{
[XmlObjectInfo( XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Complex, "SensorType", "http://www.zalrevel.com/ManikinCapabilities", true, false )]
public class SensorType : XmlCommonBase
{
#region Data Members

	protected string m_Id;

	protected ManikinsType m_NotSupportedOn;

#endregion //Data Members
#region Constructor

	public SensorType()
	{
		_elementName = "SensorType";
		Init();
	}

	public SensorType( string elementName )
	{
		_elementName = elementName;
		Init();
	}

	protected override void Init()
	{
		Registration.iRegistrationIndicator = 0;
		m_Id = "";
		m_NotSupportedOn = null;
	}

#endregion //Constructor
#region Clone Method

	public override object Clone()
	{
		// The copy keeps this object's element name. Id is shared as an immutable string, and
		// NotSupportedOn is cloned only when present.
		SensorType clone = new SensorType( _elementName );
		clone.m_Id = m_Id;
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
			// Preserve is applied before restriction check 0, so the check sees the value that
			// will be stored.
			value = WhitespaceUtils.Preserve(value);
			CheckAttributeRestriction(0, value);
			m_Id = value;
		}
	}
#endregion //Id Property

#endregion //AttributeAccess

#region Element Access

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
			// Null removes the optional child without calling SetElementName.
			if( value == null )
			{
				m_NotSupportedOn = null;
				return;
			}
			// Renames the assigned object so it is written under the NotSupportedOn tag; the same
			// instance is stored.
			SetElementName( value, "NotSupportedOn" );
			m_NotSupportedOn = value;
		}
	}

#endregion //NotSupportedOn Property
#endregion //Element Access
#region Namespace Property

	public override string Namespace
	{
	    get
		{
			return "http://www.zalrevel.com/ManikinCapabilities";
					}
	}
#endregion //Namespace Property
#region GetBase Method

	public override XmlObjectBase GetBase() { return this; }

#endregion //GetBase Method
}

} // End Namespace
