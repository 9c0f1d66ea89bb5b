/*
 * Wraps a list of DrugInfoType entries that serialize as repeated DrugInfo elements inside one
 * parent element. Init creates the collection with the element name DrugInfo. Clone copies each
 * entry, in order, into a new wrapper.
 */
namespace Zalrevel.DrugFileLib
{
    using LiquidTechnologies.Runtime.Net40;
    using ConversionType = LiquidTechnologies.Runtime.Net40.Conversions.ConversionType;
    using XmlElementGroupType = LiquidTechnologies.Runtime.Net40.XmlObjectBase.XmlElementGroupType;
    using XmlElementType = LiquidTechnologies.Runtime.Net40.XmlObjectBase.XmlElementType;

    [XmlObjectInfo(XmlElementGroupType.Element, XmlElementType.Tree, "DrugInfosType", "http://www.zalrevel.com/DrugFile",
			   true, false, ConversionType.Undefined, null, false)]
    public class DrugInfosType : Zalrevel.DrugFile.XmlCommonBase
    {
        protected Zalrevel.DrugFile.XmlObjectCollection<DrugInfoType> m_DrugInfoCol;

        public DrugInfosType()
        {
            _elementName = "DrugInfosType";
            Init();
        }

        public DrugInfosType(string elementName)
        {
            _elementName = elementName;
            Init();
        }

        protected override void Init()
        {
            Zalrevel.DrugFile.Registration.iRegistrationIndicator = 0;
            // Each Init call replaces any existing collection with a new one.
            this.m_DrugInfoCol = new Zalrevel.DrugFile.XmlObjectCollection<DrugInfoType>("DrugInfo", "", 1, -1, false);
        }

        public override object Clone()
        {
            DrugInfosType retVal = new DrugInfosType(_elementName);

            // Each item is cloned, so the copy's entries can be changed without affecting these.
            // The copy's collection was already created empty by its constructor's Init.
            foreach (Zalrevel.DrugFileLib.DrugInfoType item in this.m_DrugInfoCol)
                retVal.m_DrugInfoCol.Add((Zalrevel.DrugFileLib.DrugInfoType)item.Clone());

            return retVal;
        }

        protected override string TargetNamespace
        {
            get { return "http://www.zalrevel.com/DrugFile"; }
        }

        /// <summary>
        /// Read-only: callers add or remove entries on the returned collection rather than
        /// replacing it.
        /// </summary>
        [ElementInfoSeqClsCol("DrugInfo", "", XmlObjectBase.XmlElementType.Tree)]
        public Zalrevel.DrugFile.XmlObjectCollection<Zalrevel.DrugFileLib.DrugInfoType> DrugInfoCol
        {
            get { return (this.m_DrugInfoCol); }
        }
        public override string Namespace
        {
            get
            {
                return "http://www.zalrevel.com/DrugFile";
            }
        }

        public override XmlObjectBase GetBase()
        {
            return this;
        }
    }
}
