/*
 * Holds a temperature as a double plus an enum naming its scale, for XML binding through the
 * LiquidTechnologies runtime. Init sets the value to 0.0 with TempType Temp_C, so a new object
 * reads as that until assigned.
 */
using LiquidTechnologies.Runtime.Net40;
using Zalrevel.DrugFile;

namespace Zalrevel.DrugFileLib
{
	[XmlObjectInfo(XmlObjectBase.XmlElementGroupType.eNONE, XmlObjectBase.XmlElementType.eELEMENT, "TemperatureUnitType", "http://www.zalrevel.com/DrugFile", true, false, Conversions.ConversionType.eNONE, null, false)]
	public class TemperatureUnitType : XmlCommonBase

	{
		protected double m_Value;

		protected Enumerations.TemperatureTypeEnum m_TempType;

		public TemperatureUnitType()

		{
			_elementName = "TemperatureUnitType";

			Init();
		}

		public TemperatureUnitType(string elementName)

		{
			_elementName = elementName;

			Init();
		}

		protected override void Init()

		{
			Registration.iRegistrationIndicator = 0;

			m_Value = 0.0d;

			m_TempType = Enumerations.TemperatureTypeEnum.Temp_C;
		}

		/// <summary>
		/// A field-by-field copy gives a fully independent object because both fields are value
		/// types.
		/// </summary>
		public override object Clone()

		{
			TemperatureUnitType l_TemperatureUnitType = new TemperatureUnitType(_elementName);

			l_TemperatureUnitType.m_Value = m_Value;

			l_TemperatureUnitType.m_TempType = m_TempType;

			return l_TemperatureUnitType;
		}

		protected override string TargetNamespace

		{
			get
			{
				return "http://www.zalrevel.com/DrugFile";
			}
		}

		[ElementInfoSeqPrimMnd("Value", "", null, Conversions.ConversionType.eDOUBLE, null, WhitespaceUtils.WhitespaceRule.eCOLLAPSE, "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]
		public double Value

		{
			get
			{
				return m_Value;
			}

			// Value is element 0 and goes through CheckElementRestriction before it is stored.
			// TempType, element 1, is an enum and is stored without a check.
			set
			{
				CheckElementRestriction(0, value);

				m_Value = value;

				NotifyPropertyChanged("Value");
			}
		}

		[ElementInfoSeqEnumMnd("TempType", "", null, typeof(Enumerations), "TemperatureTypeEnumFromString", "TemperatureTypeEnumToString")]
		public Enumerations.TemperatureTypeEnum TempType

		{
			get
			{
				return m_TempType;
			}

			set
			{
				m_TempType = value;

				NotifyPropertyChanged("TempType");
			}
		}
/// <summary>
/// Returns the same URI as TargetNamespace.
/// </summary>
public override string Namespace
			{
		 		get
				{
					return    "http://www.zalrevel.com/DrugFile";
				}
			}
			public override XmlObjectBase GetBase()
			{
		  		return    (XmlObjectBase)this;
			}
	}
}
