/*
 * Holds the drug library's top level, made of two optional children: a DrugInfosType and a
 * DrugAdminInfosType, both null after Init. Each setter clears its field when given null. For a
 * non-null child, the setter renames it to its element name and stores the reference; a
 * notification follows in either case. Clone builds a new DrugLib with the same element name and
 * clones each child that is present, so the copy shares no child objects with the source.
 */
using LiquidTechnologies.Runtime.Net40;
using Zalrevel.DrugFile;

namespace Zalrevel.DrugFileLib
{
public class DrugLib : XmlCommonBase
{
		protected DrugInfosType m_DrugInfos;

		protected DrugAdminInfosType m_DrugAdminInfos;

		[ElementInfoSeqClsOpt("DrugInfos", "", XmlObjectBase.XmlElementType.eELEMENT, typeof(DrugInfosType))]
		public DrugInfosType DrugInfos
			   {
					get
					{
					  return     m_DrugInfos;
					}
					// The child keeps whatever element name it had until SetElementName changes it
					// to DrugInfos here.
					set
					{
						if (value == null)
						{
							m_DrugInfos = null;
						}
						else
						{
							SetElementName(value, "DrugInfos");

							m_DrugInfos = value;
						}

						NotifyPropertyChanged("DrugInfos");
						  }
						}

		[ElementInfoSeqClsOpt("DrugAdminInfos", "", XmlObjectBase.XmlElementType.eELEMENT, typeof(DrugAdminInfosType))]
		public DrugAdminInfosType DrugAdminInfos
			   {
					get
					{
					  return     m_DrugAdminInfos;
					}
					set
					{
						if (value == null)
						{
							m_DrugAdminInfos = null;
						}
						else
						{
							SetElementName(value, "DrugAdminInfos");

							m_DrugAdminInfos = value;
						}

						NotifyPropertyChanged("DrugAdminInfos");
						  }
						}
/// <summary>
/// The default constructor names the element DrugLib; the other constructor takes the name from its
/// caller, as Clone does.
/// </summary>
public DrugLib()

		{
			_elementName = "DrugLib";

			Init();
		}

		public DrugLib(string elementName)

		{
			_elementName = elementName;

			Init();
		}

		protected override void Init()

		{
			Registration.iRegistrationIndicator = 0;

			m_DrugInfos = null;

			m_DrugAdminInfos = null;
		}

			public override object Clone()
		{
		DrugLib l_DrugLib = new DrugLib(_elementName);

					l_DrugLib.m_DrugInfos = null;

					if (m_DrugInfos != null)
					{
						l_DrugLib.m_DrugInfos = (DrugInfosType)m_DrugInfos.Clone();
					}

					l_DrugLib.m_DrugAdminInfos = null;

					if (m_DrugAdminInfos != null)
					{
						l_DrugLib.m_DrugAdminInfos = (DrugAdminInfosType)m_DrugAdminInfos.Clone();
					}

			return    (object)l_DrugLib;
		}

		protected override string TargetNamespace

		{
			get
			{
		 		return    "http://www.zalrevel.com/DrugFile";
			}
		}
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
