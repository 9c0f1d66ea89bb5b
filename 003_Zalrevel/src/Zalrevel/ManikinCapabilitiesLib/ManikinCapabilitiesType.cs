/*
 * Defines data classes for a manikin capabilities XML schema, all in one target namespace, each
 * built on the Liquid Technologies runtime's XmlCommonBase and described to that runtime by
 * attributes naming the element, its attributes and its child collections. Every constructor
 * records the element name and calls Init, which resets all fields to defaults. Clone builds a
 * fresh instance through the same constructor and then copies fields, cloning collection items one
 * by one. Attribute setters pass each value, with its ordinal, to CheckAttributeRestriction before
 * storing it. Optional attributes pair a value with an IsValid flag that the getter checks and the
 * setter raises.
 */
using System;
using System.Text;
using LiquidTechnologies.Runtime.Silverlight50;
using static LiquidTechnologies.Runtime.Silverlight50.Conversions;
using LiquidTechnologies.Runtime.Silverlight50.Schema;
using LiquidTechnologies.Runtime.Silverlight50.BadgerFish;
using Zalrevel.ManikinCapabilities;

namespace Zalrevel.ManikinCapabilitiesLib
{
	/// <summary>
	/// Carries one manikin's name and weight, which have no validity flag, plus age, length and sex
	/// attributes that are optional, each tracked by its own flag.
	/// </summary>
	[XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Complex, "ManikinWeightType", "http://www.zalrevel.example/ManikinCapabilities", true, false, ConversionType.None, null, false)]
	public class ManikinWeightType : XmlCommonBase
	{
		protected string	m_ManikinName;
		protected double	m_Weight;
		/// <summary>
		/// Each m_IsValid flag says whether its paired value is present; the value field alone
		/// cannot tell, because the default 0 or false could also be a real value.
		/// </summary>
		protected	bool	m_IsValidAge_years;
		protected double	m_Age_years;
		protected	bool	m_IsValidLength_cm;
		protected	int	m_Length_cm;
		protected	bool	m_IsValidIsNormallyMale;
		protected bool  m_IsNormallyMale;

		// Default constructor 
		public ManikinWeightType()
		{
            _elementName = "ManikinWeightType";
			Init();
		}

		/// <summary>
		/// Lets a parent give this object another element name; Clone uses this overload so the
		/// copy keeps the same name.
		/// </summary>
		public ManikinWeightType(string elementName)
		{
			_elementName = elementName;
			Init();
		}

		/// <summary>
		/// Resets every field and marks all three optional attributes absent; both constructors
		/// rely on it, so any new field must be reset here too.
		/// </summary>
		protected override void Init()
		{
			Registration.iRegistrationIndicator = 0;

		m_ManikinName = "";
		m_Weight = 0;
		m_Age_years = 0;
		m_IsValidAge_years = false;
		m_Length_cm = 0;
		m_IsValidLength_cm = false;
		m_IsNormallyMale = false;
			m_IsValidIsNormallyMale = false;

		}

		/// <summary>
		/// Fields are set directly in the initializer, after the constructor's Init has run, so
		/// property setters and their restriction checks are skipped and validity flags are copied
		/// as they are, e.g. an absent age stays absent rather than turning into 0.
		/// </summary>
		public override object Clone()
		{
			return new ManikinWeightType(_elementName)
			{
				m_ManikinName = m_ManikinName,
				m_Weight = m_Weight,
				m_Age_years = m_Age_years,
				m_IsValidAge_years = m_IsValidAge_years,
				m_Length_cm = m_Length_cm,
				m_IsValidLength_cm = m_IsValidLength_cm,
				m_IsNormallyMale = m_IsNormallyMale,
				m_IsValidIsNormallyMale = m_IsValidIsNormallyMale,
			};
		}

		protected override string TargetNamespace
		{
			get { return "http://www.zalrevel.example/ManikinCapabilities"; }
		}

		/// <summary>
		/// The ordinals passed to CheckAttributeRestriction follow the declaration order of the
		/// attribute properties: 0 for ManikinName through 4 for IsNormallyMale.
		/// </summary>
		[AttributeInfoPrimitive("ManikinName", "", ConversionType.String, null, WhitespaceUtils.WhitespaceRule.Preserve, null, "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]
		public string ManikinName
		{
			get { return m_ManikinName; }
			set
			{
				value = WhitespaceUtils.Preserve(value);

				// If the check throws, the assignment below never runs and the previous name is
				// kept.
				CheckAttributeRestriction (0, value);

				m_ManikinName = value;
			}
		}

		/// <summary>
		/// With no validity flag, this getter never throws and returns 0 until a weight is set.
		/// </summary>
		[AttributeInfoPrimitive("Weight", "", ConversionType.Convert, null, WhitespaceUtils.WhitespaceRule.Collapse, null, "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]
		public double Weight
		{
			get { return m_Weight; }
			set
			{

				CheckAttributeRestriction (1, value);

				m_Weight = value;
			}
		}

		/// <summary>
		/// Unlike Weight, the extra third argument names IsValidAge_years as the flag that marks
		/// this attribute present.
		/// </summary>
		[AttributeInfoPrimitive("Age_years", "", "IsValidAge_years", ConversionType.Convert, null, WhitespaceUtils.WhitespaceRule.Collapse, null, "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]
		public double Age_years
		{
			get 
			{
				// Reading an absent age throws LtInvalidStateException instead of returning the
				// leftover 0, so callers should test IsValidAge_years first.
				if(!m_IsValidAge_years)
				{
					throw new LtInvalidStateException("The Property Age_years is not valid. Set Age_yearsValid = true");
				}
				return m_Age_years; 
			}
			set
			{
				CheckAttributeRestriction (2, value);

				// Any successful set marks the age present, so assigning 0 still counts as a
				// value.
				m_IsValidAge_years = true;
				m_Age_years = value;	
			}
		}

		public bool IsValidAge_years
		{
			get { return m_IsValidAge_years; }
			set
			{
				// Only a change of state does anything. Turning the flag on: Age_years = 0 stores
				// 0 and raises the flag, which then stays true, so the age reads 0. Turning it
				// off: the setter stores 0 and briefly raises the flag, then the flag is lowered.
				// Both paths run restriction check 2 on the value 0.
				if(value != m_IsValidAge_years)
				{
					Age_years = 0;
					m_IsValidAge_years = value;
				}
			}
		}

		[AttributeInfoPrimitive("Length_cm", "", "IsValidLength_cm", ConversionType.Integer, null, WhitespaceUtils.WhitespaceRule.Collapse, null, "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]
		public int Length_cm
		{
			get 
			{
				if(!m_IsValidLength_cm)
				{
					throw new LtInvalidStateException("The Property Length_cm is not valid. Set Length_cmValid = true");
				}
				return m_Length_cm; 
			}
			set
			{
				// Same scheme as Age_years with ordinal 3; the value is an int, so lengths are
				// whole centimetres.
				CheckAttributeRestriction (3, value);

				m_IsValidLength_cm = true;
				m_Length_cm = value;	
			}
		}

		public bool IsValidLength_cm
		{
			get { return m_IsValidLength_cm; }
			set
			{
				// Mirrors IsValidAge_years: enabling yields a length of 0, and disabling resets it
				// to 0 and marks it absent.
				if(value != m_IsValidLength_cm)
				{
					Length_cm = 0;
					m_IsValidLength_cm = value;
				}
			}
		}

		[AttributeInfoPrimitive("IsNormallyMale", "", "IsValidIsNormallyMale", ConversionType.Boolean, null, WhitespaceUtils.WhitespaceRule.Collapse, null, "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]
		public bool IsNormallyMale
		{
			get 
			{
				// An absent IsNormallyMale throws here rather than returning the default false.
				if(!m_IsValidIsNormallyMale)
				{
					throw new LtInvalidStateException("The Property IsNormallyMale is not valid. Set IsNormallyMaleValid = true");
				}
				return m_IsNormallyMale; 
			}
			set
			{

				CheckAttributeRestriction (4, value);

				m_IsValidIsNormallyMale = true;
				m_IsNormallyMale = value;	
			}
		}

		public bool IsValidIsNormallyMale
		{
			get { return m_IsValidIsNormallyMale; }
			set
			{
				if(value != m_IsValidIsNormallyMale)
				{
					// Resets through the setter to false, which runs restriction check 4 and
					// raises the flag before it is set to the requested value.
					IsNormallyMale = false;
					m_IsValidIsNormallyMale = value;
				}
			}
		}

		/// <summary>
		/// Returns the same URI as TargetNamespace.
		/// </summary>
		public override string Namespace
		{
			get
			{
				return "http://www.zalrevel.example/ManikinCapabilities";
			}
		}

		/// <summary>
		/// Returns the object itself, as every class in this namespace does.
		/// </summary>
		public override XmlObjectBase GetBase()
		{
			return this;
		}
	} /* End ManikinWeightType*/

	/// <summary>
	/// Holds a list of Mapping elements, each pairing a name with a number.
	/// </summary>
	[XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Complex, "MapEnumToNumericsType", "http://www.zalrevel.example/ManikinCapabilities", true, false, ConversionType.None, null, false)]
	public class MapEnumToNumericsType : XmlCommonBase
	{
		protected XmlObjectCollection<MapEnumToNumericType>	m_MappingCol;

		// Default constructor 
		public MapEnumToNumericsType()
		{
            _elementName = "MapEnumToNumericsType";
			Init();
		}

		public MapEnumToNumericsType(string elementName)
		{
			_elementName = elementName;
			Init();
		}

		protected override void Init()
		{
			Registration.iRegistrationIndicator = 0;

			// The collection's element name "Mapping" matches the ElementInfoSeqClsCol attribute
			// on MappingCol. Each Init replaces it with a new, empty collection.
			m_MappingCol = new XmlObjectCollection<MapEnumToNumericType>("Mapping", "", 1, -1, false);
		}

		/// <summary>
		/// Each mapping is cloned rather than shared, so editing an item in the copy leaves the
		/// original untouched.
		/// </summary>
		public override object Clone()
		{
			MapEnumToNumericsType tempType = new MapEnumToNumericsType(_elementName);
			
			foreach(MapEnumToNumericType item in m_MappingCol)
			{
				tempType.m_MappingCol.Add((MapEnumToNumericType)item.Clone());				
			}

			return tempType;
		}

		protected override string TargetNamespace
		{
			get { return "http://www.zalrevel.example/ManikinCapabilities"; }
		}

		/// <summary>
		/// Get-only: callers add and remove items on the returned collection instead of replacing
		/// it.
		/// </summary>
		[ElementInfoSeqClsCol("Mapping", "", XmlObjectBase.XmlElementType.Complex)]
		public XmlObjectCollection<MapEnumToNumericType> MappingCol
		{
			get { return m_MappingCol; }
		}

		public override string Namespace
		{
			get
			{
				return "http://www.zalrevel.example/ManikinCapabilities";
			}
		}

		public override XmlObjectBase GetBase()
		{
			return this;
		}
	} /* End MapEnumToNumericsType*/

	/// <summary>
	/// One entry that maps a name to a double, e.g. Name set to some label and MapsTo set to 2.5.
	/// </summary>
	[XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Complex, "MapEnumToNumericType", "http://www.zalrevel.example/ManikinCapabilities", true, false, ConversionType.None, null, false)]
	public class MapEnumToNumericType : XmlCommonBase
	{
		protected string	m_Name;
		protected double	m_MapsTo;

		// Default constructor 
		public MapEnumToNumericType()
		{
            _elementName = "MapEnumToNumericType";
			Init();
		}

		public MapEnumToNumericType(string elementName)
		{
			_elementName = elementName;
			Init();
		}

		protected override void Init()
		{
			Registration.iRegistrationIndicator = 0;

		m_Name = "";
		m_MapsTo = 0;

		}

		public override object Clone()
		{
			return new MapEnumToNumericType(_elementName)
			{
				m_Name = m_Name,
				m_MapsTo = m_MapsTo,
			};
		}

		protected override string TargetNamespace
		{
			get { return "http://www.zalrevel.example/ManikinCapabilities"; }
		}

		[AttributeInfoPrimitive("Name", "", ConversionType.String, null, WhitespaceUtils.WhitespaceRule.Preserve, null, "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]
		public string Name
		{
			get { return m_Name; }
			set
			{
				// The string keeps its whitespace, matching the Preserve rule in the attribute
				// above.
				value = WhitespaceUtils.Preserve(value);

				CheckAttributeRestriction (0, value);

				m_Name = value;
			}
		}

		/// <summary>
		/// Ordinal 1, after Name at 0.
		/// </summary>
		[AttributeInfoPrimitive("MapsTo", "", ConversionType.Convert, null, WhitespaceUtils.WhitespaceRule.Collapse, null, "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]
		public double MapsTo
		{
			get { return m_MapsTo; }
			set
			{

				CheckAttributeRestriction (1, value);

				m_MapsTo = value;
			}
		}

		public override string Namespace
		{
			get
			{
				return "http://www.zalrevel.example/ManikinCapabilities";
			}
		}

		public override XmlObjectBase GetBase()
		{
			return this;
		}
	} /* End MapEnumToNumericType*/

	/// <summary>
	/// Two doubles, both 0 by default; neither setter compares Min with Max, so a Min above Max is
	/// stored as given.
	/// </summary>
	[XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Complex, "NumericRangeType", "http://www.zalrevel.example/ManikinCapabilities", true, false, ConversionType.None, null, false)]
	public class NumericRangeType : XmlCommonBase
	{
		protected double	m_Min;
		protected double	m_Max;

		// Default constructor 
		public NumericRangeType()
		{
            _elementName = "NumericRangeType";
			Init();
		}

		public NumericRangeType(string elementName)
		{
			_elementName = elementName;
			Init();
		}

		protected override void Init()
		{
			Registration.iRegistrationIndicator = 0;

		m_Min = 0;
		m_Max = 0;

		}

		/// <summary>
		/// Both fields are plain values, so this copy is complete.
		/// </summary>
		public override object Clone()
		{
			return new NumericRangeType(_elementName)
			{
				m_Min = m_Min,
				m_Max = m_Max,
			};
		}

		protected override string TargetNamespace
		{
			get { return "http://www.zalrevel.example/ManikinCapabilities"; }
		}

		[AttributeInfoPrimitive("Min", "", ConversionType.Convert, null, WhitespaceUtils.WhitespaceRule.Collapse, null, "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]
		public double Min
		{
			get { return m_Min; }
			set
			{

				CheckAttributeRestriction (0, value);

				m_Min = value;
			}
		}

		[AttributeInfoPrimitive("Max", "", ConversionType.Convert, null, WhitespaceUtils.WhitespaceRule.Collapse, null, "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]
		public double Max
		{
			get { return m_Max; }
			set
			{

				CheckAttributeRestriction (1, value);

				m_Max = value;
			}
		}

		public override string Namespace
		{
			get
			{
				return "http://www.zalrevel.example/ManikinCapabilities";
			}
		}

		public override XmlObjectBase GetBase()
		{
			return this;
		}
	} /* End NumericRangeType*/

	/// <summary>
	/// Wraps a list of Platform elements, cloned item by item the same way as
	/// MapEnumToNumericsType.
	/// </summary>
	[XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Complex, "PlatformsType", "http://www.zalrevel.example/ManikinCapabilities", true, false, ConversionType.None, null, false)]
	public class PlatformsType : XmlCommonBase
	{
		protected XmlObjectCollection<PlatformType>	m_PlatformCol;

		// Default constructor 
		public PlatformsType()
		{
            _elementName = "PlatformsType";
			Init();
		}

		public PlatformsType(string elementName)
		{
			_elementName = elementName;
			Init();
		}

		protected override void Init()
		{
			Registration.iRegistrationIndicator = 0;

			// As with Mapping, the collection name "Platform" matches the ElementInfoSeqClsCol
			// attribute on PlatformCol.
			m_PlatformCol = new XmlObjectCollection<PlatformType>("Platform", "", 1, -1, false);
		}

		public override object Clone()
		{
			PlatformsType tempType = new PlatformsType(_elementName);
			
			foreach(PlatformType item in m_PlatformCol)
			{
				tempType.m_PlatformCol.Add((PlatformType)item.Clone());				
			}

			return tempType;
		}

		protected override string TargetNamespace
		{
			get { return "http://www.zalrevel.example/ManikinCapabilities"; }
		}

		[ElementInfoSeqClsCol("Platform", "", XmlObjectBase.XmlElementType.Complex)]
		public XmlObjectCollection<PlatformType> PlatformCol
		{
			get { return m_PlatformCol; }
		}

		public override string Namespace
		{
			get
			{
				return "http://www.zalrevel.example/ManikinCapabilities";
			}
		}

		public override XmlObjectBase GetBase()
		{
			return this;
		}
	} /* End PlatformsType*/

	/// <summary>
	/// Unlike the other classes, its XmlObjectInfo uses ConversionType.String: the element carries
	/// text, held in _primitiveValue, alongside a ContainerName attribute.
	/// </summary>
	[XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Complex, "PlatformType", "http://www.zalrevel.example/ManikinCapabilities", true, false, ConversionType.String, null, false)]
	public class PlatformType : XmlCommonBase
	{
		protected string	m_ContainerName;
		protected string _primitiveValue;

		// Default constructor 
		public PlatformType()
		{
            _elementName = "PlatformType";
			Init();
		}

		public PlatformType(string elementName)
		{
			_elementName = elementName;
			Init();
		}

		protected override void Init()
		{
			Registration.iRegistrationIndicator = 0;

		m_ContainerName = "";
		_primitiveValue = "";

		}

		/// <summary>
		/// Copies the text as well as the attribute, so the clone carries the same content.
		/// </summary>
		public override object Clone()
		{
			return new PlatformType(_elementName)
			{
				m_ContainerName = m_ContainerName,
				_primitiveValue = _primitiveValue,
			};
		}

		protected override string TargetNamespace
		{
			get { return "http://www.zalrevel.example/ManikinCapabilities"; }
		}

		[AttributeInfoPrimitive("ContainerName", "", ConversionType.String, null, WhitespaceUtils.WhitespaceRule.Preserve, null, "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]
		public string ContainerName
		{
			get { return m_ContainerName; }
			set
			{
				value = WhitespaceUtils.Preserve(value);

				CheckAttributeRestriction (0, value);

				m_ContainerName = value;
			}
		}

		/// <summary>
		/// The element's text; its setter applies Preserve but calls no CheckAttributeRestriction,
		/// because it is not an attribute.
		/// </summary>
		public string PrimitiveValue
		{
			get { return _primitiveValue; }
			set { _primitiveValue = WhitespaceUtils.Preserve(value); }
		}

		public override string Namespace
		{
			get
			{
				return "http://www.zalrevel.example/ManikinCapabilities";
			}
		}

		public override XmlObjectBase GetBase()
		{
			return this;
		}
	} /* End PlatformType*/

	/// <summary>
	/// Holds a list of Response elements, built and cloned the same way as the other list wrappers
	/// here.
	/// </summary>
	[XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Complex, "ResponsesType", "http://www.zalrevel.example/ManikinCapabilities", true, false, ConversionType.None, null, false)]
	public class ResponsesType : XmlCommonBase
	{
		protected XmlObjectCollection<ResponseType>	m_ResponseCol;

		// Default constructor 
		public ResponsesType()
		{
            _elementName = "ResponsesType";
			Init();
		}

		public ResponsesType(string elementName)
		{
			_elementName = elementName;
			Init();
		}

		protected override void Init()
		{
			Registration.iRegistrationIndicator = 0;

			m_ResponseCol = new XmlObjectCollection<ResponseType>("Response", "", 1, -1, false);
		}

		public override object Clone()
		{
			ResponsesType tempType = new ResponsesType(_elementName);
			
			foreach(ResponseType item in m_ResponseCol)
			{
				// The cast requires each item's Clone to return a ResponseType; any other type
				// would raise InvalidCastException.
				tempType.m_ResponseCol.Add((ResponseType)item.Clone());				
			}

			return tempType;
		}

		protected override string TargetNamespace
		{
			get { return "http://www.zalrevel.example/ManikinCapabilities"; }
		}

		[ElementInfoSeqClsCol("Response", "", XmlObjectBase.XmlElementType.Complex)]
		public XmlObjectCollection<ResponseType> ResponseCol
		{
			get { return m_ResponseCol; }
		}

		public override string Namespace
		{
			get
			{
				return "http://www.zalrevel.example/ManikinCapabilities";
			}
		}

		public override XmlObjectBase GetBase()
		{
			return this;
		}
	} /* End ResponsesType*/

} /* End namespace */
