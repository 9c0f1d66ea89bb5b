/*
 * Wraps a list of DrugAdminInfo child elements as one schema element of type DrugAdminInfosType.
 * Init, run by both constructors, triggers the shared registration and creates an empty
 * collection. Callers fill that collection through the read-only DrugAdminInfoCol property, and
 * Clone deep-copies it.
 */
using System.Xml.Schema;
using LiquidTechnologies.Runtime.Net40;
using Zalrevel.DrugFile;
namespace Zalrevel.DrugFileLib
{
   [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, "DrugAdminInfosType", "http://www.zalrevel.com/DrugFile", true, false, Conversions.ConversionType.type_none, null, false)]
   public class DrugAdminInfosType : XmlCommonBase
   {
      protected Zalrevel.DrugFile.XmlObjectCollection<DrugAdminInfoType> m_DrugAdminInfoCol;
      
      public DrugAdminInfosType()
      {
         _elementName = "DrugAdminInfosType";
         Init();
      }
      public DrugAdminInfosType(string elementName)
      {
         _elementName = elementName;
         Init();
      }
      protected override void Init()
      {
         Zalrevel.DrugFile.Registration.iRegistrationIndicator = 0;
         // Each instance gets its own collection, and the name DrugAdminInfo given here matches
         // the name in the property's attribute.
         m_DrugAdminInfoCol = new Zalrevel.DrugFile.XmlObjectCollection<DrugAdminInfoType>("DrugAdminInfo", "", 1, -1, false);
      }
      public override object Clone()
      {
         DrugAdminInfosType oTemp = new DrugAdminInfosType(_elementName);
         // Each item is cloned rather than shared, so changing the copy's entries leaves this
         // instance untouched; an empty collection gives an empty copy.
         foreach (DrugAdminInfoType oItem in m_DrugAdminInfoCol)
            oTemp.m_DrugAdminInfoCol.Add((DrugAdminInfoType)oItem.Clone());
         return oTemp;
      }
      protected override string TargetNamespace
      {
         get {return "http://www.zalrevel.com/DrugFile";}
      }
      [ElementInfoSeqClsCol("DrugAdminInfo", "", XmlObjectBase.XmlElementType.Element)]
      public Zalrevel.DrugFile.XmlObjectCollection<DrugAdminInfoType> DrugAdminInfoCol
      {
         // With no setter, the collection object stays the one Init created, so callers change its
         // contents, not the reference.
         get {return m_DrugAdminInfoCol;}
      }
      public override string Namespace
      {
         get {return "http://www.zalrevel.com/DrugFile";}
      }
      public override XmlObjectBase GetBase()
      {
         return this;
      }
   }
}
