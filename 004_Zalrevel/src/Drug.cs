using System;
using LiquidTechnologies.Runtime.Net40;

namespace Zalrevel { namespace DrugFileLib  {
	#region UnitElementType
	/// <summary>
	/// <para>Class representing the UnitElementType XML Schema element UnitElementType</para>
	/// <para>The object model represents an instance of the element as follows:</para>
	/// <para>UnitElementType </para>
	/// </summary>
	[XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence,XmlObjectBase.XmlElementType.Complex,"UnitElementType","http://www.zalrevel.com/DrugFile",true ,false ,Conversions.ConversionType.None,null,false)]
	public class UnitElementType : Zalrevel.DrugFile.XmlCommonBase
	{
		#region Attributes
		#endregion
		#region Elements
		/// <summary>
		/// <para>Object model representing the XML Schema complex element <b><i><font color="#FF00FF">UnitElementType</font></i></b> within the XML Schema complex type  <b><i><font color="#8B008B">UnitElementType</font></i></b></para>
		/// <para>Definition: </para>
		/// <para>The object model represents an instance of the element as follows:</para>
		/// <para>UnitElementType </para>
		/// </summary>
		// protected fields
		protected Enumerations.UnitPrefixEnum m_Prefix;
		protected Enumerations.UnitEnum m_UnitType;
		protected BigInteger m_Exponent;


		/// <summary>
		/// Constructors
		/// </summary>
		public UnitElementType() {  _elementName="UnitElementType"; Init();}

		/// <summary>
		/// Lets a parent give this type its own element name, as UnitValueType does for its "Unit"
		/// child.
		/// </summary>
		public UnitElementType(string elementName) {  _elementName=elementName; Init();}

		/// <summary>
		/// Initializes properties
		/// </summary>
		///
		protected override void Init() {
			// Init runs from both constructors, so this indicator is reset every time an instance
			// is made.
			Zalrevel.DrugFile.Registration.iRegistrationIndicator = 0;
			// Initialize all embedded children of the UnitElementType type to minOccurs and default values
			m_Prefix = Enumerations.UnitPrefixEnum.NANO;
			// Defaults for the mandatory children: a new unit reads as nano-unit-g with exponent 0
			// until the properties are set.
			m_UnitType = Enumerations.UnitEnum.UNIT_G;
			m_Exponent = 0;
		}


		/// <summary>
		/// Cloning constructor
		/// Returns a copy of this object
		/// </summary>
		public override object Clone() {
			// The copy keeps this object's element name, so it writes under the same tag as the
			// original.
			UnitElementType obj = new UnitElementType(_elementName);
			// clone all embedded children of the UnitElementType type
			obj.m_Prefix = m_Prefix;
			obj.m_UnitType = m_UnitType;
			// BigInteger is a value type, so plain assignment gives an independent copy, as for
			// the two enum fields.
			obj.m_Exponent = m_Exponent;
			return obj;
		}


		/// <summary>
		/// Must match the namespace in the XmlObjectInfo attribute and in Namespace, or elements
		/// would be read or written under a different namespace.
		/// </summary>
		protected override string TargetNamespace {
			get{return "http://www.zalrevel.com/DrugFile";}
		}
		
		/// <summary>
		/// <para>From the XML Schema documentation:</para>
		/// <para> UnitPrefix, http://www.zalrevel.com/DrugFile</para>
		/// </summary>
		[ElementInfoSeqEnumMnd("Prefix","",null,typeof(Enumerations),"UnitPrefixEnumFromString","UnitPrefixEnumToString")]
		public Enumerations.UnitPrefixEnum Prefix {
			get {
				return m_Prefix;
			}
			set {
				m_Prefix =  value;
				// Change is announced after the field is updated, so listeners read the new value;
				// it fires even when the value is unchanged.
				NotifyPropertyChanged("Prefix");
			}
		}

		/// <summary>
		/// <para>From the XML Schema documentation:</para>
		/// <para> UnitType, http://www.zalrevel.com/DrugFile</para>
		/// </summary>
		[ElementInfoSeqEnumMnd("UnitType","",null,typeof(Enumerations),"UnitEnumFromString","UnitEnumToString")]
		public Enumerations.UnitEnum UnitType {
			get {
				return m_UnitType;
			}
			set {
				m_UnitType =  value;
				NotifyPropertyChanged("UnitType");
			}
		}

		/// <summary>
		/// <para>From the XML Schema documentation:</para>
		/// <para> Exponent, http://www.zalrevel.com/DrugFile</para>
		/// </summary>
		[ElementInfoSeqPrimMnd("Exponent","",null,Conversions.ConversionType.XmlSignedInteger,null,WhitespaceUtils.WhitespaceRule.PreserveWhitespace,"","-1","-1","","","","","-1","-1","-1")]
		public BigInteger Exponent {
			get{
				return m_Exponent;
			}
			set {
				// The value is checked against the element's restrictions before it is stored, so
				// a rejected exponent leaves the old value in place.
				CheckElementRestriction(2,value);
				m_Exponent = value;
				NotifyPropertyChanged("Exponent");
			}
		}

		#endregion

		#region internal members
		public override string Namespace {
			get {
				return "http://www.zalrevel.com/DrugFile";
			}
		}
		#endregion
		/// <summary>
		/// Returns the object that all concrete types must implement
		/// </summary>
		public override XmlObjectBase GetBase() { return this;}
	} // end of class UnitElementType
	#endregion // end of UnitElementType


	#region UnitValueType
	/// <summary>
	/// <para>Class representing the UnitValueType XML Schema element UnitValueType</para>
	/// <para>The object model represents an instance of the element as follows:</para>
	/// <para>UnitValueType </para>
	/// </summary>
	[XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence,XmlObjectBase.XmlElementType.Complex,"UnitValueType","http://www.zalrevel.com/DrugFile",true ,false ,Conversions.ConversionType.None,null,false)]
	public class UnitValueType : Zalrevel.DrugFile.XmlCommonBase
	{
		#region Attributes
		#endregion
		#region Elements
		/// <summary>
		/// <para>Object model representing the XML Schema complex element <b><i><font color="#FF00FF">UnitValueType</font></i></b> within the XML Schema complex type  <b><i><font color="#8B008B">UnitValueType</font></i></b></para>
		/// <para>Definition: </para>
		/// <para>The object model represents an instance of the element as follows:</para>
		/// <para>UnitValueType </para>
		/// </summary>
		// protected fields
		protected double m_Value;
		protected Unit m_Unit;


		/// <summary>
		/// Constructors
		/// </summary>
		public UnitValueType() {  _elementName="UnitValueType"; Init();}

		public UnitValueType(string elementName) {  _elementName=elementName; Init();}

		/// <summary>
		/// Initializes properties
		/// </summary>
		///
		protected override void Init() {
			Zalrevel.DrugFile.Registration.iRegistrationIndicator = 0;
			// Initialize all embedded children of the UnitValueType type to minOccurs and default values
			m_Value = 0d;
			// The mandatory Unit child is created up front so a fresh object always has a non-null
			// unit to serialise.
			m_Unit = new Unit("Unit");
		}


		/// <summary>
		/// Cloning constructor
		/// Returns a copy of this object
		/// </summary>
		public override object Clone() {
			UnitValueType obj = new UnitValueType(_elementName);
			// clone all embedded children of the UnitValueType type
			obj.m_Value = m_Value;
			// Deep copy: the clone gets its own Unit, so later edits to one object's unit never
			// show in the other. A null unit stays null instead of failing on Clone.
			obj.m_Unit = null; if (m_Unit != null ) obj.m_Unit = (Unit) m_Unit.Clone();
			return obj;
		}


		protected override string TargetNamespace {
			get{return "http://www.zalrevel.com/DrugFile";}
		}
		
		/// <summary>
		/// <para>From the XML Schema documentation:</para>
		/// <para> Value, http://www.zalrevel.com/DrugFile</para>
		/// </summary>
		[ElementInfoSeqPrimMnd("Value","",null,Conversions.ConversionType.XsdDouble,null,WhitespaceUtils.WhitespaceRule.PreserveWhitespace,"","-1","-1","","","","","-1","-1","-1")]
		public double Value {
			get{
				return m_Value;
			}
			set {
				// A value that fails its restriction check is never stored and raises no change
				// notification.
				CheckElementRestriction(0,value);
				m_Value = value;
				NotifyPropertyChanged("Value");
			}
		}

		/// <summary>
		/// <para>From the XML Schema documentation:</para>
		/// <para> Unit, http://www.zalrevel.com/DrugFile</para>
		/// </summary>
		[ElementInfoSeqClsMnd("Unit","",XmlObjectBase.XmlElementType.Complex,typeof(DrugFileLib.Unit),true)]
		public DrugFileLib.Unit Unit {
			get {
				return m_Unit;
			}
			set { 
				// Unit is mandatory, so a null value is rejected here before anything is stored or
				// renamed; the null check on the next line is then only a guard.
				Throw_IfPropertyIsNull(value,"Unit");
				// Change element name of incoming element to "Unit"
				if (value != null) SetElementName(value, "Unit");
				m_Unit = value;
				NotifyPropertyChanged("Unit");
			}
		}

		#endregion

		#region internal members
		public override string Namespace {
			get {
				return "http://www.zalrevel.com/DrugFile";
			}
		}
		#endregion
		/// <summary>
		/// Returns the object that all concrete types must implement
		/// </summary>
		public override XmlObjectBase GetBase() { return this;}
	} // end of class UnitValueType
	#endregion // end of UnitValueType
}}
