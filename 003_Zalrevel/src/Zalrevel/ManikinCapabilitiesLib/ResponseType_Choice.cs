/*
 * Holds a choice between two alternatives inside a response: a ResponseType_Choice_Seq group or a
 * DependentSettingsGroupType element. Both setters go through ClearChoice, which nulls both
 * alternatives and records the name of the chosen one. At most one alternative is therefore
 * non-null, and ChoiceSelectedElement names it or is empty.
 */
using System;
using LiquidTechnologies.Runtime.Silverlight50;
using Zalrevel.ManikinCapabilities;

namespace Zalrevel.ManikinCapabilitiesLib
{
[XmlObjectInfo( XmlObjectBase.XmlElementGroupType.Choice, XmlObjectBase.XmlElementType.Group, "ResponseType_Choice", "http://www.zalrevel.com/ManikinCapabilities", false, false )]
public class ResponseType_Choice : XmlCommonBase
{
#region Data Members

	protected ResponseType_Choice_Seq m_ResponseType_Choice_Seq;
	protected DependentSettingsGroupType m_DependentSettingsGroup;

	/// <summary>
	/// Name of the alternative currently set, or empty when neither is set.
	/// </summary>
	protected string _validElement;

#endregion //Data Members
#region Constructor

	public ResponseType_Choice()
	{
		_elementName = "ResponseType_Choice";
		Init();
	}

	public ResponseType_Choice( string elementName )
	{
		_elementName = elementName;
		Init();
	}

	protected override void Init()
	{
		Registration.iRegistrationIndicator = 0;
		m_ResponseType_Choice_Seq = null;
		m_DependentSettingsGroup = null;
		_validElement = "";
	}

#endregion //Constructor
#region ClearChoice Method

	/// <summary>
	/// Drops both alternatives before a setter stores its own, which keeps the choice exclusive.
	/// </summary>
	protected void ClearChoice( string selectedElement )
	{
		m_ResponseType_Choice_Seq = null;
		m_DependentSettingsGroup = null;
		_validElement = selectedElement;
	}

#endregion //ClearChoice Method
#region Clone Method

	public override object Clone()
	{
		ResponseType_Choice clone = new ResponseType_Choice( _elementName );
		clone.m_ResponseType_Choice_Seq = null;
		if( m_ResponseType_Choice_Seq != null )
		{
			clone.m_ResponseType_Choice_Seq = (ResponseType_Choice_Seq)m_ResponseType_Choice_Seq.Clone();
		}
		clone.m_DependentSettingsGroup = null;
		if( m_DependentSettingsGroup != null )
		{
			clone.m_DependentSettingsGroup = (DependentSettingsGroupType)m_DependentSettingsGroup.Clone();
		}
		// The selected name is copied so the clone reports the same choice as its cloned children.
		clone._validElement = _validElement;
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

#region ResponseType_Choice_Seq Property
	[ ElementInfoChoiceClsOpt( "ResponseType_Choice_Seq", "", XmlObjectBase.XmlElementType.Group, typeof(ResponseType_Choice_Seq) ) ]
	public ResponseType_Choice_Seq ResponseType_Choice_Seq
	{
		get
		{
			return m_ResponseType_Choice_Seq;
		}
		set
		{
			// Suppose DependentSettingsGroup is set. Assigning a sequence nulls the group and
			// makes ChoiceSelectedElement report "ResponseType_Choice_Seq". Assigning null here
			// clears both alternatives and reports an empty name, even when the group was the one
			// chosen.
			ClearChoice( value == null? "": "ResponseType_Choice_Seq" );
			if( value == null )
			{
				m_ResponseType_Choice_Seq = null;
				return;
			}
			m_ResponseType_Choice_Seq = value;
		}
	}
#endregion //ResponseType_Choice_Seq Property
#region DependentSettingsGroup Property
	[ ElementInfoChoiceClsOpt( "DependentSettingsGroup", "", XmlObjectBase.XmlElementType.Complex, typeof(DependentSettingsGroupType) ) ]
	public DependentSettingsGroupType DependentSettingsGroup
	{
		get
		{
			return m_DependentSettingsGroup;
		}
		set
		{
			ClearChoice( value == null? "": "DependentSettingsGroup" );
			if( value == null )
			{
				m_DependentSettingsGroup = null;
				return;
			}
			// Renamed because this alternative is a complex element; the sequence alternative is a
			// group and is not renamed.
			SetElementName( value, "DependentSettingsGroup" );
			m_DependentSettingsGroup = value;
		}
	}

#endregion //DependentSettingsGroup Property
	public String ChoiceSelectedElement
	{
		get { return _validElement; }
	}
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
