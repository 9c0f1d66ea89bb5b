/*
 * Holds the sequence alternative of a response choice: one Settings element followed by a
 * collection of ManikinSpecificSettings elements. Init creates both up front, so a new object
 * already has an empty Settings named "Settings" and an empty collection. Clone deep-copies
 * Settings and each collection item into the clone's own collection.
 */
using LiquidTechnologies.Runtime.Silverlight50;
using Zalrevel.ManikinCapabilities;

namespace Zalrevel.ManikinCapabilitiesLib
{
[XmlObjectInfo( XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Group, "ResponseType_Choice_Seq", "http://www.zalrevel.com/ManikinCapabilities", false, false )]
public class ResponseType_Choice_Seq : XmlCommonBase
{
#region Data Members

	protected SettingsType m_Settings;
	protected XmlObjectCollection<ManikinSpecificSettingsType> m_ManikinSpecificSettingsCol;

#endregion //Data Members
#region Constructor

	public ResponseType_Choice_Seq()
	{
		_elementName = "ResponseType_Choice_Seq";
		Init();
	}

	public ResponseType_Choice_Seq( string elementName )
	{
		_elementName = elementName;
		Init();
	}

	protected override void Init()
	{
		Registration.iRegistrationIndicator = 0;
		// Created up front because the attribute marks Settings as mandatory, so the getter
		// returns an object on a new instance.
		m_Settings = new SettingsType( "Settings" );
		// The collection lives as long as this object and has no setter, so callers change its
		// contents rather than replace it.
		m_ManikinSpecificSettingsCol = new XmlObjectCollection<ManikinSpecificSettingsType>( "ManikinSpecificSettings", "", 0, -1, false );
	}

#endregion //Constructor
#region Clone Method

	public override object Clone()
	{
		ResponseType_Choice_Seq clone = new ResponseType_Choice_Seq( _elementName );
		clone.m_Settings = null;
		if( m_Settings != null )
		{
			clone.m_Settings = (SettingsType)m_Settings.Clone();
		}
	
		// The clone's collection comes empty from its constructor's Init. Each item is cloned and
		// appended there, so the two collections share no items.
		foreach( ManikinSpecificSettingsType val in m_ManikinSpecificSettingsCol )
		{
			clone.m_ManikinSpecificSettingsCol.Add( (ManikinSpecificSettingsType)( val.Clone() ) );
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
#region Element Access

#region Settings Property
	[ ElementInfoSeqClsMnd( "Settings", "", XmlObjectBase.XmlElementType.Complex, typeof(SettingsType), false ) ]
	public SettingsType Settings
	{
		get
		{
			return m_Settings;
		}
		set
		{
			// Null is passed to Throw_IfPropertyIsNull before anything is stored.
			Throw_IfPropertyIsNull( value, "Settings" );
			if( value != null )
			{
				SetElementName( value, "Settings" );
			}
			m_Settings = value;
		}
	}
#endregion //Settings Property
#region ManikinSpecificSettingsCol Property
	[ ElementInfoSeqClsCol( "ManikinSpecificSettings", "", XmlObjectBase.XmlElementType.Complex ) ]
	public XmlObjectCollection<ManikinSpecificSettingsType> ManikinSpecificSettingsCol
	{
		get
		{
			return m_ManikinSpecificSettingsCol;
		}
	}

#endregion //ManikinSpecificSettingsCol Property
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
