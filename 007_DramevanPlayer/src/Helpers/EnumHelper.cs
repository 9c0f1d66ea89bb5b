/*
 * Lists the named constants of an enum type, either typed through the generic overload or boxed
 * through the Type overload; both throw ArgumentException for a non-enum type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Reflection;

namespace DramevanPlayer.Helpers
{
    public class EnumHelper
    {
        public static T[] GetValues<T>()
        {
            Type enumType = typeof(T);

            if (!enumType.IsEnum)
            {
                throw new ArgumentException("Type '" + enumType.Name + "' is not an enum");
            }

            List<T> enumValList = new List<T>();

            // Enum members are literal (const) fields, while the enum's instance value field is
            // not, so this filter keeps exactly the named constants. Aliases that share a value
            // each produce their own entry.
            var fieldInfos = enumType.GetFields().Where(
                field => field.IsLiteral);

            foreach (FieldInfo fieldInfo in fieldInfos)
            {
                // For a static constant the argument to GetValue is ignored, so passing the type
                // object here is harmless.
                var val = (T)fieldInfo.GetValue(enumType);
                enumValList.Add(val);
            }

            return enumValList.ToArray();
        }

        public static object[] GetValues(Type enumType)
        {
            if (!enumType.IsEnum)
            {
                throw new ArgumentException("Type '" + enumType.Name + "' is not an enum");
            }

            List<object> enumValList = new List<object>();

            var fieldInfos = enumType.GetFields().Where(
                field => field.IsLiteral);

            foreach (FieldInfo fieldInfo in fieldInfos)
            {
                // Values come back boxed as the enum type, not as the underlying integer type.
                var val = fieldInfo.GetValue(enumType);
                enumValList.Add(val);
            }

            return enumValList.ToArray();
        }
    }
}
