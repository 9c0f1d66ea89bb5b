/*
 * Returns every constant declared by an enum type as a boxed object, found by reflecting over the
 * type's public fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LiquidTechnologies.Runtime.Silverlight50;


// Helper which allows us to obtain the list of values
// for an enumeration
namespace Zalrevel.ManikinCapabilities
{
    public class Enumerations
    {
        public static class EnumHelper
        {
            public static object[] GetValues(Type enumType)
            {
                // Any non-enum type is rejected with an ArgumentException before reflection
                // starts.
                if (!enumType.IsEnum)
                {
                    throw new ArgumentException("Type '" + enumType.Name + "' is not an enum.");
                }

                List<object> values = new List<object>();

                foreach (var field in enumType.GetFields())
                {
                    // IsLiteral keeps the constant members and skips the public instance field
                    // value__ that every enum carries.
                    if (field.IsLiteral)
                    {
                        // The constants are static, so the argument passed to GetValue is not used
                        // as an instance.
                        object value = field.GetValue(enumType);
                        values.Add(value);
                    }
                }

                return values.ToArray();
            }
        }
    }
}
