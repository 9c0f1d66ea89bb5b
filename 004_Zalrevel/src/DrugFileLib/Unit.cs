/*
 * Holds an ordered list of UnitElementType children written as UnitElement elements, for XML
 * binding through the LiquidTechnologies runtime. Init creates the collection empty. Clone fills
 * the new object's own collection with a clone of each element, in the same order.
 */
using LiquidTechnologies.Runtime.Net40;
using Zalrevel.DrugFile;

namespace Zalrevel.DrugFileLib
{
	[XmlObjectInfo(XmlObjectBase.XmlElementGroupType.eNONE, XmlObjectBase.XmlElementType.eELEMENT, "Unit", "http://www.zalrevel.com/DrugFile", true, false, Conversions.ConversionType.eNONE, null, false)]
	public class Unit : XmlCommonBase

	{
		protected XmlObjectCollection<UnitElementType> m_UnitElementCol;

		public Unit()

		{
			_elementName = "Unit";

			Init();
		}

		public Unit(string elementName)

		{
			_elementName = elementName;

			Init();
		}

		protected override void Init()

		{
			Registration.iRegistrationIndicator = 0;

			// Init creates a new collection, so each Unit owns its own. Clone depends on this: it
			// adds to the collection that the new object's constructor created.
			m_UnitElementCol = new XmlObjectCollection<UnitElementType>("UnitElement", "", 1, -1, false);
		}

		public override object Clone()

		{
			Unit l_Unit = new Unit(_elementName);

			foreach (UnitElementType l_UnitElementType in m_UnitElementCol)
			{
				l_Unit.m_UnitElementCol.Add((UnitElementType)l_UnitElementType.Clone());
			}

			return l_Unit;
		}

		protected override string TargetNamespace

		{
			get
			{
				return "http://www.zalrevel.com/DrugFile";
			}
		}

		/// <summary>
		/// There is no setter, so callers change the list through the collection itself, and the
		/// instance created by Init stays in place.
		/// </summary>
		[ElementInfoSeqClsCol("UnitElement", "", XmlObjectBase.XmlElementType.eELEMENT)]
		public XmlObjectCollection<UnitElementType> UnitElementCol

		{
			get
			{
				return m_UnitElementCol;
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
