/*
 * Holds one drug's record for XML binding through the LiquidTechnologies runtime: an enum id,
 * three boolean flags, an action enum, a category enum, a display name, fifteen Variable-prefixed
 * string names and an optional nested UnitValueType. Both constructors set the element name and
 * then call Init, so every field has its default before any property is read. Each setter stores
 * its value and then raises NotifyPropertyChanged with the property's name. Boolean and string
 * setters first pass the value to CheckElementRestriction, and string setters run
 * WhitespaceUtils.Preserve before that check. Clone copies every field and clones the nested unit
 * value rather than sharing it.
 */
using LiquidTechnologies.Runtime.Net40;
using Zalrevel.DrugFile;

namespace Zalrevel.DrugFileLib
{
	/// <summary>
	/// Binds the class to the XML element type DrugInfoType in the DrugFile namespace, the same URI
	/// that TargetNamespace and Namespace return below.
	/// </summary>
	[XmlObjectInfo(XmlObjectBase.XmlElementGroupType.eNONE, XmlObjectBase.XmlElementType.eELEMENT, "DrugInfoType", "http://www.zalrevel.com/DrugFile", true, false, Conversions.ConversionType.eNONE, null, false)]
	public class DrugInfoType : XmlCommonBase

	{
		/// <summary>
		/// Init sets this to ACETYLSALICYLIC. Unlike m_Category, which starts at UNINITIALIZED,
		/// nothing here tells an id that was never assigned apart from that drug.
		/// </summary>
		protected Enumerations.DrugEnum m_DrugId;

		/// <summary>
		/// Starts true, while InDemo and InEdition start false.
		/// </summary>
		protected bool m_ConvertVolumeToAmount;

		protected bool m_InDemo;

		protected bool m_InEdition;

		protected Enumerations.ActionEnum m_ActionEnum;

		protected string m_DisplayName;

		protected string m_VariableBase;

		protected string m_VariableBolusName;

		protected string m_VariableBolusLargeName;

		protected string m_VariableBolusIMName;

		protected string m_VariableRectalName;

		protected string m_VariableEndotrachealName;

		protected string m_VariableSubcutaneousName;

		protected string m_VariableOralName;

		protected string m_VariableGastricTubeName;

		protected string m_VariableNebulizedName;

		protected string m_VariableSprayName;

		protected string m_VariableInfusionName;

		protected string m_VariableConcentration;

		protected string m_VariableConcentrationNebulizer;

		protected string m_VariableDermalName;

		protected Enumerations.DrugCategoryEnum m_Category;

		/// <summary>
		/// The only reference-typed child element, and the only field Init sets to null; null means
		/// the element is absent, and Clone and the GramPrMol setter both handle that case.
		/// </summary>
		protected UnitValueType m_GramPrMol;

		/// <summary>
		/// The element name is set before Init runs, so serialisation uses DrugInfoType unless the
		/// other constructor supplies a different name.
		/// </summary>
		public DrugInfoType()

		{
			_elementName = "DrugInfoType";

			Init();
		}

		/// <summary>
		/// Clone uses this constructor so the copy keeps the source's element name.
		/// </summary>
		public DrugInfoType(string elementName)

		{
			_elementName = elementName;

			Init();
		}

		/// <summary>
		/// Puts every field back to its default. Clone relies on this by building a fresh object
		/// this way and then overwriting each field.
		/// </summary>
		protected override void Init()

		{
			Registration.iRegistrationIndicator = 0;

			m_DrugId = Enumerations.DrugEnum.ACETYLSALICYLIC;

			// Each default is written as its XML literal and converted with the collapse
			// whitespace rule that the property's attribute also declares, so the literal "true"
			// yields true here.
			m_ConvertVolumeToAmount = Conversions.booleanFromString("true", WhitespaceUtils.WhitespaceRule.eCOLLAPSE);

			m_InDemo = Conversions.booleanFromString("false", WhitespaceUtils.WhitespaceRule.eCOLLAPSE);

			m_InEdition = Conversions.booleanFromString("false", WhitespaceUtils.WhitespaceRule.eCOLLAPSE);

			m_ActionEnum = Enumerations.ActionEnum.MAGICALGROUPSTART;

			// The string names start empty rather than null, so readers need no null check until a
			// setter stores another value.
			m_DisplayName = "";

			m_VariableBase = "";

			m_VariableBolusName = "";

			m_VariableBolusLargeName = "";

			m_VariableBolusIMName = "";

			m_VariableRectalName = "";

			m_VariableEndotrachealName = "";

			m_VariableSubcutaneousName = "";

			m_VariableOralName = "";

			m_VariableGastricTubeName = "";

			m_VariableNebulizedName = "";

			m_VariableSprayName = "";

			m_VariableInfusionName = "";

			m_VariableConcentration = "";

			m_VariableConcentrationNebulizer = "";

			m_VariableDermalName = "";

			m_Category = Enumerations.DrugCategoryEnum.UNINITIALIZED;

			// GramPrMol returns null until a value is assigned.
			m_GramPrMol = null;
		}

		/// <summary>
		/// Fields are written directly, so no property notifications or element checks run on the
		/// copy. Enums and booleans are copied by value. Strings are shared, which has no effect on
		/// the source because .NET strings are immutable. The nested UnitValueType is cloned, so
		/// edits to the copy's GramPrMol do not reach this object.
		/// </summary>
		public override object Clone()

		{
			DrugInfoType l_DrugInfoType = new DrugInfoType(_elementName);

			l_DrugInfoType.m_DrugId = m_DrugId;

			l_DrugInfoType.m_ConvertVolumeToAmount = m_ConvertVolumeToAmount;

			l_DrugInfoType.m_InDemo = m_InDemo;

			l_DrugInfoType.m_InEdition = m_InEdition;

			l_DrugInfoType.m_ActionEnum = m_ActionEnum;

			l_DrugInfoType.m_DisplayName = m_DisplayName;

			l_DrugInfoType.m_VariableBase = m_VariableBase;

			l_DrugInfoType.m_VariableBolusName = m_VariableBolusName;

			l_DrugInfoType.m_VariableBolusLargeName = m_VariableBolusLargeName;

			l_DrugInfoType.m_VariableBolusIMName = m_VariableBolusIMName;

			l_DrugInfoType.m_VariableRectalName = m_VariableRectalName;

			l_DrugInfoType.m_VariableEndotrachealName = m_VariableEndotrachealName;

			l_DrugInfoType.m_VariableSubcutaneousName = m_VariableSubcutaneousName;

			l_DrugInfoType.m_VariableOralName = m_VariableOralName;

			l_DrugInfoType.m_VariableGastricTubeName = m_VariableGastricTubeName;

			l_DrugInfoType.m_VariableNebulizedName = m_VariableNebulizedName;

			l_DrugInfoType.m_VariableSprayName = m_VariableSprayName;

			l_DrugInfoType.m_VariableInfusionName = m_VariableInfusionName;

			l_DrugInfoType.m_VariableConcentration = m_VariableConcentration;

			l_DrugInfoType.m_VariableConcentrationNebulizer = m_VariableConcentrationNebulizer;

			l_DrugInfoType.m_VariableDermalName = m_VariableDermalName;

			l_DrugInfoType.m_Category = m_Category;

			// Matches Init's null, so the copy has no unit value whenever the source has none.
			l_DrugInfoType.m_GramPrMol = null;

			if (m_GramPrMol != null)
			{
				// Assigned to the field directly, bypassing the GramPrMol setter, so no change
				// notification is raised for the copy.
				l_DrugInfoType.m_GramPrMol = (UnitValueType)m_GramPrMol.Clone();
			}

			return l_DrugInfoType;
		}

		/// <summary>
		/// Returns the same namespace URI as the XmlObjectInfo attribute and the Namespace
		/// property.
		/// </summary>
		protected override string TargetNamespace

		{
			get
			{
				return "http://www.zalrevel.com/DrugFile";
			}
		}

		[ElementInfoSeqEnumMnd("DrugId", "", null, typeof(Enumerations), "DrugEnumFromString", "DrugEnumToString")]
		public Enumerations.DrugEnum DrugId

		{
			get
			{
				return m_DrugId;
			}

			// The enum setters, this one, ActionEnum and Category, skip CheckElementRestriction
			// and only store and notify. The attribute names the Enumerations methods that convert
			// the value to and from its XML text.
			set
			{
				m_DrugId = value;

				NotifyPropertyChanged("DrugId");
			}
		}

		[ElementInfoSeqPrimMnd("convertVolumeToAmount", "", null, Conversions.ConversionType.eBOOLEAN, null, WhitespaceUtils.WhitespaceRule.eCOLLAPSE, "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]
		public bool ConvertVolumeToAmount

		{
			get
			{
				return m_ConvertVolumeToAmount;
			}

			// The index passed to CheckElementRestriction is the property's position among the
			// class's elements, counting DrugId as 0. This property is 1, InDemo is 2, InEdition
			// is 3, ActionEnum sits at 4 without a check, and DisplayName is 5. The check comes
			// before the field is assigned.
			set
			{
				CheckElementRestriction(1, value);

				m_ConvertVolumeToAmount = value;

				NotifyPropertyChanged("ConvertVolumeToAmount");
			}
		}

		[ElementInfoSeqPrimMnd("InDemo", "", null, Conversions.ConversionType.eBOOLEAN, null, WhitespaceUtils.WhitespaceRule.eCOLLAPSE, "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]
		public bool InDemo

		{
			get
			{
				return m_InDemo;
			}

			set
			{
				CheckElementRestriction(2, value);

				m_InDemo = value;

				NotifyPropertyChanged("InDemo");
			}
		}

		[ElementInfoSeqPrimMnd("InEdition", "", null, Conversions.ConversionType.eBOOLEAN, null, WhitespaceUtils.WhitespaceRule.eCOLLAPSE, "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]
		public bool InEdition

		{
			get
			{
				return m_InEdition;
			}

			set
			{
				CheckElementRestriction(3, value);

				m_InEdition = value;

				NotifyPropertyChanged("InEdition");
			}
		}

		[ElementInfoSeqEnumMnd("ActionEnum", "", null, typeof(Enumerations), "ActionEnumFromString", "ActionEnumToString")]
		public Enumerations.ActionEnum ActionEnum

		{
			get
			{
				return m_ActionEnum;
			}

			set
			{
				m_ActionEnum = value;

				NotifyPropertyChanged("ActionEnum");
			}
		}

		[ElementInfoSeqPrimMnd("DisplayName", "", null, Conversions.ConversionType.eSTRING, null, WhitespaceUtils.WhitespaceRule.ePRESERVE, "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]
		public string DisplayName

		{
			get
			{
				return m_DisplayName;
			}

			// The string is first normalised with the preserve rule that the attribute declares.
			// That normalised form is the value that gets checked, stored and reported.
			set
			{
				value = WhitespaceUtils.Preserve(value);

				CheckElementRestriction(5, value);

				m_DisplayName = value;

				NotifyPropertyChanged("DisplayName");
			}
		}

		[ElementInfoSeqPrimMnd("VariableBase", "", null, Conversions.ConversionType.eSTRING, null, WhitespaceUtils.WhitespaceRule.ePRESERVE, "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]
		public string VariableBase

		{
			get
			{
				return m_VariableBase;
			}

			// Follows the same pattern as DisplayName with index 6. Each later Variable property
			// adds one, ending with VariableDermalName at 20.
			set
			{
				value = WhitespaceUtils.Preserve(value);

				CheckElementRestriction(6, value);

				m_VariableBase = value;

				NotifyPropertyChanged("VariableBase");
			}
		}

		[ElementInfoSeqPrimMnd("VariableBolusName", "", null, Conversions.ConversionType.eSTRING, null, WhitespaceUtils.WhitespaceRule.ePRESERVE, "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]
		public string VariableBolusName

		{
			get
			{
				return m_VariableBolusName;
			}

			set
			{
				value = WhitespaceUtils.Preserve(value);

				CheckElementRestriction(7, value);

				m_VariableBolusName = value;

				NotifyPropertyChanged("VariableBolusName");
			}
		}

		[ElementInfoSeqPrimMnd("VariableBolusLargeName", "", null, Conversions.ConversionType.eSTRING, null, WhitespaceUtils.WhitespaceRule.ePRESERVE, "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]
		public string VariableBolusLargeName

		{
			get
			{
				return m_VariableBolusLargeName;
			}

			set
			{
				value = WhitespaceUtils.Preserve(value);

				CheckElementRestriction(8, value);

				m_VariableBolusLargeName = value;

				NotifyPropertyChanged("VariableBolusLargeName");
			}
		}

		[ElementInfoSeqPrimMnd("VariableBolusIMName", "", null, Conversions.ConversionType.eSTRING, null, WhitespaceUtils.WhitespaceRule.ePRESERVE, "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]
		public string VariableBolusIMName

		{
			get
			{
				return m_VariableBolusIMName;
			}

			set
			{
				value = WhitespaceUtils.Preserve(value);

				CheckElementRestriction(9, value);

				m_VariableBolusIMName = value;

				NotifyPropertyChanged("VariableBolusIMName");
			}
		}

		[ElementInfoSeqPrimMnd("VariableRectalName", "", null, Conversions.ConversionType.eSTRING, null, WhitespaceUtils.WhitespaceRule.ePRESERVE, "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]
		public string VariableRectalName

		{
			get
			{
				return m_VariableRectalName;
			}

			set
			{
				value = WhitespaceUtils.Preserve(value);

				CheckElementRestriction(10, value);

				m_VariableRectalName = value;

				NotifyPropertyChanged("VariableRectalName");
			}
		}

		[ElementInfoSeqPrimMnd("VariableEndotrachealName", "", null, Conversions.ConversionType.eSTRING, null, WhitespaceUtils.WhitespaceRule.ePRESERVE, "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]
		public string VariableEndotrachealName

		{
			get
			{
				return m_VariableEndotrachealName;
			}

			set
			{
				value = WhitespaceUtils.Preserve(value);

				CheckElementRestriction(11, value);

				m_VariableEndotrachealName = value;

				NotifyPropertyChanged("VariableEndotrachealName");
			}
		}

		[ElementInfoSeqPrimMnd("VariableSubcutaneousName", "", null, Conversions.ConversionType.eSTRING, null, WhitespaceUtils.WhitespaceRule.ePRESERVE, "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]
		public string VariableSubcutaneousName

		{
			get
			{
				return m_VariableSubcutaneousName;
			}

			set
			{
				value = WhitespaceUtils.Preserve(value);

				CheckElementRestriction(12, value);

				m_VariableSubcutaneousName = value;

				NotifyPropertyChanged("VariableSubcutaneousName");
			}
		}

		[ElementInfoSeqPrimMnd("VariableOralName", "", null, Conversions.ConversionType.eSTRING, null, WhitespaceUtils.WhitespaceRule.ePRESERVE, "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]
		public string VariableOralName

		{
			get
			{
				return m_VariableOralName;
			}

			set
			{
				value = WhitespaceUtils.Preserve(value);

				CheckElementRestriction(13, value);

				m_VariableOralName = value;

				NotifyPropertyChanged("VariableOralName");
			}
		}

		[ElementInfoSeqPrimMnd("VariableGastricTubeName", "", null, Conversions.ConversionType.eSTRING, null, WhitespaceUtils.WhitespaceRule.ePRESERVE, "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]
		public string VariableGastricTubeName

		{
			get
			{
				return m_VariableGastricTubeName;
			}

			set
			{
				value = WhitespaceUtils.Preserve(value);

				CheckElementRestriction(14, value);

				m_VariableGastricTubeName = value;

				NotifyPropertyChanged("VariableGastricTubeName");
			}
		}

		[ElementInfoSeqPrimMnd("VariableNebulizedName", "", null, Conversions.ConversionType.eSTRING, null, WhitespaceUtils.WhitespaceRule.ePRESERVE, "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]
		public string VariableNebulizedName

		{
			get
			{
				return m_VariableNebulizedName;
			}

			set
			{
				value = WhitespaceUtils.Preserve(value);

				CheckElementRestriction(15, value);

				m_VariableNebulizedName = value;

				NotifyPropertyChanged("VariableNebulizedName");
			}
		}

		[ElementInfoSeqPrimMnd("VariableSprayName", "", null, Conversions.ConversionType.eSTRING, null, WhitespaceUtils.WhitespaceRule.ePRESERVE, "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]
		public string VariableSprayName

		{
			get
			{
				return m_VariableSprayName;
			}

			set
			{
				value = WhitespaceUtils.Preserve(value);

				CheckElementRestriction(16, value);

				m_VariableSprayName = value;

				NotifyPropertyChanged("VariableSprayName");
			}
		}

		[ElementInfoSeqPrimMnd("VariableInfusionName", "", null, Conversions.ConversionType.eSTRING, null, WhitespaceUtils.WhitespaceRule.ePRESERVE, "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]
		public string VariableInfusionName

		{
			get
			{
				return m_VariableInfusionName;
			}

			set
			{
				value = WhitespaceUtils.Preserve(value);

				CheckElementRestriction(17, value);

				m_VariableInfusionName = value;

				NotifyPropertyChanged("VariableInfusionName");
			}
		}

		[ElementInfoSeqPrimMnd("VariableConcentration", "", null, Conversions.ConversionType.eSTRING, null, WhitespaceUtils.WhitespaceRule.ePRESERVE, "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]
		public string VariableConcentration

		{
			get
			{
				return m_VariableConcentration;
			}

			set
			{
				value = WhitespaceUtils.Preserve(value);

				CheckElementRestriction(18, value);

				m_VariableConcentration = value;

				NotifyPropertyChanged("VariableConcentration");
			}
		}

		[ElementInfoSeqPrimMnd("VariableConcentrationNebulizer", "", null, Conversions.ConversionType.eSTRING, null, WhitespaceUtils.WhitespaceRule.ePRESERVE, "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]
		public string VariableConcentrationNebulizer

		{
			get
			{
				return m_VariableConcentrationNebulizer;
			}

			set
			{
				value = WhitespaceUtils.Preserve(value);

				CheckElementRestriction(19, value);

				m_VariableConcentrationNebulizer = value;

				NotifyPropertyChanged("VariableConcentrationNebulizer");
			}
		}

		[ElementInfoSeqPrimMnd("VariableDermalName", "", null, Conversions.ConversionType.eSTRING, null, WhitespaceUtils.WhitespaceRule.ePRESERVE, "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]
		public string VariableDermalName

		{
			get
			{
				return m_VariableDermalName;
			}

			// Index 20 is the last checked position; Category and GramPrMol follow without a
			// check.
			set
			{
				value = WhitespaceUtils.Preserve(value);

				CheckElementRestriction(20, value);

				m_VariableDermalName = value;

				NotifyPropertyChanged("VariableDermalName");
			}
		}

		[ElementInfoSeqEnumMnd("Category", "", null, typeof(Enumerations), "DrugCategoryEnumFromString", "DrugCategoryEnumToString")]
		public Enumerations.DrugCategoryEnum Category

		{
			get
			{
				return m_Category;
			}

			// Stores any enum value, including UNINITIALIZED, without a check.
			set
			{
				m_Category = value;

				NotifyPropertyChanged("Category");
			}
		}

		[ElementInfoSeqClsOpt("gramPrMol", "", XmlObjectBase.XmlElementType.eELEMENT, typeof(UnitValueType))]
		public UnitValueType GramPrMol

		{
			get
			{
				return m_GramPrMol;
			}

			// A null value just clears the field. A non-null value is first given the element name
			// gramPrMol by SetElementName, so it is written under that name inside this object
			// whatever name it was built with. The reference itself is stored rather than a copy,
			// so later edits through the caller's variable show up here. Notification fires in
			// both branches.
			set
			{
				if (value == null)
				{
					m_GramPrMol = null;
				}
				else
				{
					SetElementName(value, "gramPrMol");

					m_GramPrMol = value;
				}

				NotifyPropertyChanged("GramPrMol");
			}
		}
/// <summary>
/// The public counterpart of TargetNamespace, returning the same URI.
/// </summary>
public override string Namespace
			{
		 		get
				{
					return    "http://www.zalrevel.com/DrugFile";
				}
			}
			/// <summary>
			/// Returns this same object, typed as its XmlObjectBase base.
			/// </summary>
			public override XmlObjectBase GetBase()
			{
		  		return    (XmlObjectBase)this;
			}
	}
}
