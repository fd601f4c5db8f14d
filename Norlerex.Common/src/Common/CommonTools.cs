/*
 * Reads, through reflection, the byte offset that a FieldOffsetAttribute gives a named public
 * field of a struct, and throws when the type, the field or the attribute does not fit.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Norlerex.Common
{
    public static class CommonTools
    {
        public static Int32 FieldOffset<T>(string fieldName)
        {
            if (!typeof(T).IsValueType)
                throw new ArgumentException("[FieldOffset<T>] Type T must ba a value type!");

            FieldInfo f = typeof(T).GetField(fieldName);
            if (f == null)
                throw new ArgumentOutOfRangeException("fieldName", "[FieldOffset<T>] Field not found!");

            object[] attr = f.GetCustomAttributes(typeof(FieldOffsetAttribute), true);

            // Only fields of an explicit-layout struct carry this attribute, so a sequential
            // struct throws here. A missing or non-public field has already thrown above.
            if (!attr.Any())
                throw new ArgumentException("[FieldOffset<T>] No FieldOffsetAttribute '" + fieldName + "' found!");

            FieldOffsetAttribute attribute = (FieldOffsetAttribute)attr[0];
            return attribute.Value;
        }   
    }
}
