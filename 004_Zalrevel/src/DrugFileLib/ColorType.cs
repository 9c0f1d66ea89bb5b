/*
 * Holds an RGB color as three bytes and maps it to a schema element whose Red, Green and Blue
 * children appear in that order. Each constructor sets the element name and calls Init, which
 * triggers the shared registration and zeroes the channels. Setters validate, store and then raise
 * change notification, and Clone yields an independent copy.
 */
using System.Xml.Schema;
using LiquidTechnologies.Runtime.Net40;
using Zalrevel.DrugFile;
namespace Zalrevel.DrugFileLib
{
   [XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, "ColorType", "http://www.zalrevel.com/DrugFile", true, false, Conversions.ConversionType.type_none, null, false)]
   public class ColorType : XmlCommonBase
   {
      protected byte m_Red;
      protected byte m_Green;
      protected byte m_Blue;
      
      public ColorType()
      {
         _elementName = "ColorType";
         Init();
      }
      public ColorType(string elementName)
      {
         _elementName = elementName;
         Init();
      }
      protected override void Init()
      {
         // Touching this static field runs the one-time license registration before the object is
         // used; the stored 0 is not read here.
         Zalrevel.DrugFile.Registration.iRegistrationIndicator = 0;
         m_Red = 0;
         m_Green = 0;
         m_Blue = 0;
      }
      public override object Clone()
      {
         // The copy keeps this instance's element name, so a color serialized under a custom tag
         // clones under the same tag.
         ColorType oTemp = new ColorType(_elementName);
         oTemp.m_Red = m_Red;
         oTemp.m_Green = m_Green;
         oTemp.m_Blue = m_Blue;
         return oTemp;
      }
      protected override string TargetNamespace
      {
         get {return "http://www.zalrevel.com/DrugFile";}
      }
      [ElementInfoSeqPrimMnd("Red", "", null, Conversions.ConversionType.type_unsignedByte, null, WhitespaceUtils.WhitespaceRule.Preserve, "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]
      public byte Red
      {
         get {return m_Red;}
         set
         {
            // Index 0 matches Red's position in the sequence (Green is 1, Blue is 2); because the
            // check comes before the assignment, the field is written only after the check
            // returns.
            this.CheckElementRestriction(0, value);
            m_Red = value;
            NotifyPropertyChanged("Red");
         }
      }
      [ElementInfoSeqPrimMnd("Green", "", null, Conversions.ConversionType.type_unsignedByte, null, WhitespaceUtils.WhitespaceRule.Preserve, "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]
      public byte Green
      {
         get {return m_Green;}
         set
         {
            this.CheckElementRestriction(1, value);
            m_Green = value;
            NotifyPropertyChanged("Green");
         }
      }
      [ElementInfoSeqPrimMnd("Blue", "", null, Conversions.ConversionType.type_unsignedByte, null, WhitespaceUtils.WhitespaceRule.Preserve, "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]
      public byte Blue
      {
         get {return m_Blue;}
         set
         {
            this.CheckElementRestriction(2, value);
            m_Blue = value;
            NotifyPropertyChanged("Blue");
         }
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
