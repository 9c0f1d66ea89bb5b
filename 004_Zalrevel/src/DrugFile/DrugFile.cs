/*
 * Registers the XML runtime license and schema settings once, through a static field initializer,
 * and gives the generated DrugFile classes a shared base. Each generated class assigns that static
 * field in its Init, which forces this one-time setup before any of those objects is built.
 */
using System.Xml.Schema;
using LiquidTechnologies.Runtime.Net40;
namespace Zalrevel.DrugFile
{
   internal class Registration
   {
      /// <summary>
      /// Reading or writing this field first runs RegisterLicense; the stored number itself carries
      /// no meaning.
      /// </summary>
      public static int iRegistrationIndicator = RegisterLicense();
      static int RegisterLicense()
      {
         XmlObjectBase.Register("Zalrevel Medical AS (3 * Developer Edition Concurrent)", "DrugLib.xsd", "YOUR_LIQUID_LICENSE_KEY");
         XmlSerializationContext.Default.SchemaType = SchemaType.XSD;
         // The alias is added only when the prefix is missing, so an alias already set for it is
         // kept.
         if (!XmlSerializationContext.Default.NamespaceAliases.ContainsKey("xs"))
            XmlSerializationContext.Default.NamespaceAliases.Add("xs", "http://www.w3.org/2001/XMLSchema-instance");
         if (!XmlSerializationContext.Default.NamespaceAliases.ContainsKey("DrugFileLib"))
            XmlSerializationContext.Default.NamespaceAliases.Add("DrugFileLib", "http://www.zalrevel.com/DrugFile");
         return 1;
      }
   }
   public abstract class XmlCommonBase : XmlGeneratedClass
   {
      protected XmlCommonBase()
         : base()
      {
      }
   }
}
