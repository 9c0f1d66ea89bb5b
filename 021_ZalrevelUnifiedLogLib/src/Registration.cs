/*
 * Registers the license and schema with the XML runtime and sets the default serialization context
 * to XSD with two namespace aliases. It runs once, through the static field's initializer, the
 * first time that field is touched.
 */
using LiquidTechnologies.Runtime.Net40;

namespace Zalrevel.UnifiedLogLib {
    ///<summary>
    /// Set up schema information and register the license
    ///</summary>
    internal class Registration {

        public static int iRegistrationIndicator = RegisterLicense();

        private static int RegisterLicense() {

            XmlObjectBase.Register(@"LICENSED_TO_PLACEHOLDER",
                @"DummyGenerateRoot.xsd",
                @"LICENSE_KEY_PLACEHOLDER");

            XmlSerializationContext.Default.SchemaType = SchemaType.XSD;

            // The alias checks keep the setup from adding a duplicate key to the shared alias
            // table if an alias is already present.
            if (!XmlSerializationContext.Default.NamespaceAliases.ContainsKey(@"xs")) {
                XmlSerializationContext.Default.NamespaceAliases.Add(@"xs", @"http://www.w3.org/2001/XMLSchema-instance");
            }

            if (!XmlSerializationContext.Default.NamespaceAliases.ContainsKey(@"UnifiedLogLib")) {
                XmlSerializationContext.Default.NamespaceAliases.Add(@"UnifiedLogLib", @"http://www.zalrevel.example/UnifiedLogLib");
            }

            return 1;
        }
    }
}
