/*
 * Wraps a list of sensors: a single collection of SensorType items written as Sensor elements.
 * Init creates the collection, and the SensorCol property exposes that same instance without a
 * setter. Clone rebuilds the collection item by item from deep copies.
 */
using LiquidTechnologies.Runtime.Silverlight50;
using Zalrevel.ManikinCapabilities;

namespace Zalrevel.ManikinCapabilitiesLib
{
[XmlObjectInfo( XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Complex, "SensorsType", "http://www.zalrevel.com/ManikinCapabilities", true, false )]
public class SensorsType : XmlCommonBase
{
#region Data Members

	protected XmlObjectCollection<SensorType> m_SensorCol;

#endregion //Data Members
#region Constructor

	public SensorsType()
	{
		_elementName = "SensorsType";
		Init();
	}

	public SensorsType( string elementName )
	{
		_elementName = elementName;
		Init();
	}

	protected override void Init()
	{
		Registration.iRegistrationIndicator = 0;
		// Created once per object; callers fill it through SensorCol, since there is no way to
		// replace it.
		m_SensorCol = new XmlObjectCollection<SensorType>( "Sensor", "", 1, -1, false );
	}

#endregion //Constructor
#region Clone Method

	public override object Clone()
	{
		SensorsType clone = new SensorsType( _elementName );
	
		// Each SensorType is cloned before it is added to the clone's own collection, so the two
		// lists share no items and later edits stay separate.
		foreach( SensorType val in m_SensorCol )
		{
			clone.m_SensorCol.Add( (SensorType)( val.Clone() ) );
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

#region SensorCol Property
	[ ElementInfoSeqClsCol( "Sensor", "", XmlObjectBase.XmlElementType.Complex ) ]
	public XmlObjectCollection<SensorType> SensorCol
	{
		get
		{
			return m_SensorCol;
		}
	}

#endregion //SensorCol Property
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
