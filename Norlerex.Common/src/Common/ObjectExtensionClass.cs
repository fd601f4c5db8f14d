/*
 * Reflection and conversion helpers for any object. ToDateTime turns strings or convertible values
 * into a DateTime, several methods read or write a named public property, and ReadXML and WriteXML
 * move an object's public state to and from an XML file with XmlSerializer. ToDateTime, ReadXML
 * and WriteXML catch and log exceptions through FormFunctions, while the property helpers let
 * reflection exceptions reach the caller. ReadXML fills the existing instance rather than
 * returning a new one, so the caller keeps its reference.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml.Serialization;

namespace Norlerex.Common
{
    public static class ObjectExtensionClass
    {
        /// <summary>
        /// Both null and every failure give DateTime.MinValue.
        /// </summary>
        public static DateTime ToDateTime(this object value)
        {
            string ttl = "ObjectExtensionClass.ToDateTime->";
            try
            {
                if (value == null)
                    return DateTime.MinValue;

                // Only strings go through the format lists below; any other value is handed to
                // Convert.ToDateTime.
                if (value is string ss)
                {
                    // http://msdn.microsoft.com/en-us/library/system.globalization.datetimeformatinfo.aspx
                    // http://www.w3.org/TR/NOTE-datetime
                    // http://www.odata.org/developers/protocols/json-format
                    // 2010-01-22T14:20:18.45Z
                    // 2010-01-22T14:32Z
                    // 2010-01-22 - at mid day
                    // 2010-12-22T16:32:30Z
                    // 20100122 20:00
                    // 2010-01-22T23:01:00Z
                    // Fri, 21 Jan 2011 17:12:25 GMT
                    // 01/22/2010
                    // 201001020
                    // 2011-09-23T07:58:00

                    List<string> formats = new List<string>(50);
                    // The current culture chooses both the extra format list and the provider
                    // passed to ParseExact, so the same string can parse differently, or fail,
                    // under another culture.
                    CultureInfo ci = CultureInfo.CurrentCulture;
                    // Only en-US, en-GB and de-DE get a hand-written list, and names are matched
                    // exactly. A culture such as en-AU or de-AT gets only the culture's own
                    // patterns and the fixed ISO-style list.
                    if (ci.Name == "en-US")
                    {
                        // America uses the last: 07/15/2010
                        formats.AddRange(new string[] {
                        "MM/dd/yyyy HH:mm",
                        "MM/d/yyyy",
                        "M/dd/yyyy",
                        "MM/dd/yy HH:mm",
                        "MM/d/yy",
                        "M/dd/yy",
                        "hh:mm tt",
                        "hh:mm:ss tt",
                        "hh:mm:ss.f tt",
                        "hh:mm:ss.ff tt",
                        "hh:mm:ss.fff tt",
                        "MM/dd/yyyy hh:mm tt",
                        "MM/d/yyyy hh:mm tt",
                        "M/dd/yyyy hh:mm tt",
                        "MM/dd/yy hh:mm tt",
                        "MM/d/yy hh:mm tt",
                        "M/dd/yy hh:mm tt",
                        "MM/dd/yyyy hh:mm:ss tt",
                        "MM/d/yyyy hh:mm:ss tt",
                        "M/dd/yyyy hh:mm:ss tt",
                        "MM/dd/yy hh:mm:ss tt",
                        "MM/d/yy hh:mm:ss tt",
                        "M/dd/yy hh:mm:ss tt",
                        "MM/dd/yyyy hh:mm:ss.f tt",
                        "MM/d/yyyy hh:mm:ss.f tt",
                        "M/dd/yyyy hh:mm:ss.f tt",
                        "MM/dd/yy hh:mm:ss.f tt",
                        "MM/d/yy hh:mm:ss.f tt",
                        "M/dd/yy hh:mm:ss.f tt",
                        "MM/dd/yyyy hh:mm:ss.ff tt",
                        "MM/d/yyyy hh:mm:ss.ff tt",
                        "M/dd/yyyy hh:mm:ss.ff tt",
                        "MM/dd/yy hh:mm:ss.ff tt",
                        "MM/d/yy hh:mm:ss.ff tt",
                        "M/dd/yy hh:mm:ss.ff tt",
                        "MM/dd/yyyy hh:mm:ss.fff tt",
                        "MM/d/yyyy hh:mm:ss.fff tt",
                        "M/dd/yyyy hh:mm:ss.fff tt",
                        "MM/dd/yy hh:mm:ss.fff tt",
                        "MM/d/yy hh:mm:ss.fff tt",
                        "M/dd/yy hh:mm:ss.fff tt"
                    });
                    }
                    else if (ci.Name == "en-GB")
                    {
                        // Europe uses the first: 15/07/2010
                        formats.AddRange(new string[] {
                        "dd/MM/yyyy HH:mm",
                        "d/MM/yyyy",
                        "dd/M/yyyy",
                        "dd/MM/yy HH:mm",
                        "d/MM/yy",
                        "dd/M/yy",
                        "HH:mm",
                        "HH:mm:ss",
                        "HH:mm:ss.f",
                        "HH:mm:ss.ff",
                        "HH:mm:ss.fff",
                        "dd/MM/yyyy HH:mm",
                        "d/MM/yyyy HH:mm",
                        "dd/M/yyyy HH:mm",
                        "dd/MM/yy HH:mm",
                        "d/MM/yy HH:mm",
                        "dd/M/yy HH:mm",
                        "dd/MM/yyyy HH:mm:ss",
                        "d/MM/yyyy HH:mm:ss",
                        "dd/M/yyyy HH:mm:ss",
                        "dd/MM/yy HH:mm:ss",
                        "d/MM/yy HH:mm:ss",
                        "dd/M/yy HH:mm:ss",
                        "dd/MM/yyyy HH:mm:ss.f",
                        "d/MM/yyyy HH:mm:ss.f",
                        "dd/M/yyyy HH:mm:ss.f",
                        "dd/MM/yy HH:mm:ss.f",
                        "d/MM/yy HH:mm:ss.f",
                        "dd/M/yy HH:mm:ss.f",
                        "dd/MM/yyyy HH:mm:ss.ff",
                        "d/MM/yyyy HH:mm:ss.ff",
                        "dd/M/yyyy HH:mm:ss.ff",
                        "dd/MM/yy HH:mm:ss.ff",
                        "d/MM/yy HH:mm:ss.ff",
                        "dd/M/yy HH:mm:ss.ff",
                        "dd/MM/yyyy HH:mm:ss.fff",
                        "d/MM/yyyy HH:mm:ss.fff",
                        "dd/M/yyyy HH:mm:ss.fff",
                        "dd/MM/yy HH:mm:ss.fff",
                        "d/MM/yy HH:mm:ss.fff",
                        "dd/M/yy HH:mm:ss.fff"
                    });
                    }
                    else if (ci.Name == "de-DE")
                    {
                        // German uses a different date seperator "."
                        formats.AddRange(new string[] {
                        "dd.MM.yyyy HH:mm",
                        "d.MM.yyyy",
                        "dd.M.yyyy",
                        "dd.MM.yy HH:mm",
                        "d.MM.yy",
                        "dd.M.yy",
                        "HH:mm",
                        "HH:mm:ss",
                        "HH:mm:ss.f",
                        "HH:mm:ss.ff",
                        "HH:mm:ss.fff",
                        "dd.MM.yyyy HH:mm",
                        "d.MM.yyyy HH:mm",
                        "dd.M.yyyy HH:mm",
                        "dd.MM.yy HH:mm",
                        "d.MM.yy HH:mm",
                        "dd.M.yy HH:mm",
                        "dd.MM.yyyy HH:mm:ss",
                        "d.MM.yyyy HH:mm:ss",
                        "dd.M.yyyy HH:mm:ss",
                        "dd.MM.yy HH:mm:ss",
                        "d.MM.yy HH:mm:ss",
                        "dd.M.yy HH:mm:ss",
                        "dd.MM.yyyy HH:mm:ss.f",
                        "d.MM.yyyy HH:mm:ss.f",
                        "dd.M.yyyy HH:mm:ss.f",
                        "dd.MM.yy HH:mm:ss.f",
                        "d.MM.yy HH:mm:ss.f",
                        "dd.M.yy HH:mm:ss.f",
                        "dd.MM.yyyy HH:mm:ss.ff",
                        "d.MM.yyyy HH:mm:ss.ff",
                        "dd.M.yyyy HH:mm:ss.ff",
                        "dd.MM.yy HH:mm:ss.ff",
                        "d.MM.yy HH:mm:ss.ff",
                        "dd.M.yy HH:mm:ss.ff",
                        "dd.MM.yyyy HH:mm:ss.fff",
                        "d.MM.yyyy HH:mm:ss.fff",
                        "dd.M.yyyy HH:mm:ss.fff",
                        "dd.MM.yy HH:mm:ss.fff",
                        "d.MM.yy HH:mm:ss.fff",
                        "dd.M.yy HH:mm:ss.fff"
                    });
                    }
                    // The culture's standard patterns are appended for every culture, after any
                    // hand-written list. ParseExact tries the formats in list order and the first
                    // that matches decides the result, so an ambiguous string is read by the
                    // earliest fitting pattern.
                    formats.AddRange(new string[] {
                    ci.DateTimeFormat.FullDateTimePattern,
                    ci.DateTimeFormat.LongDatePattern,
                    ci.DateTimeFormat.LongTimePattern,
                    ci.DateTimeFormat.MonthDayPattern,
                    ci.DateTimeFormat.RFC1123Pattern,
                    ci.DateTimeFormat.ShortDatePattern,
                    ci.DateTimeFormat.ShortTimePattern,
                    ci.DateTimeFormat.SortableDateTimePattern,
                    ci.DateTimeFormat.UniversalSortableDateTimePattern,
                    ci.DateTimeFormat.YearMonthPattern
                });
                    // Culture-independent compact and ISO-style forms come last. If TryParse
                    // rejects "20100122 20:00", the pattern yyyyMMdd HH:mm reads it as 22 January
                    // 2010 at 20:00, and "20100122" alone matches yyyyMMdd.
                    formats.AddRange(new string[] {
                    "yyyyMMdd",
                    "yyyyMMdd HH:mm",
                    "yyyyMMdd HH:mm:ss",
                    "yyyyMMdd HH:mm:ss.ff",
                    "yyyyMMdd HH:mm:ss.fff",
                    "yyyy-MM-ddTHH:mm",
                    "yyyy-MM-ddTHH:mm:ss",
                    "yyyy-MM-ddTHH:mm:ss.fff",
                    "yyyy-MM-dd",
                    "yyyy-MM-dd HH:mm",
                    "yyyy-MM-dd HH:mm:ss",
                    "yyyy-MM-dd HH:mm:ss.fff"
                });

                    DateTime result;
                    // TryParse with the current culture runs first, and the exact formats are used
                    // only when it fails. If none of them match, ParseExact throws
                    // FormatException, which the catch logs and maps to MinValue.
                    if (!DateTime.TryParse(ss, out result))
                        result = DateTime.ParseExact(ss, formats.ToArray(), ci, DateTimeStyles.None);
                    return result;
                }
                else
                {
                    // A DateTime value comes back unchanged, while types with no DateTime
                    // conversion, such as an int, throw InvalidCastException, which is logged and
                    // mapped to MinValue.
                    return Convert.ToDateTime(value);
                }
            }
            catch (Exception ex)
            {
                FormFunctions.LoggerItemAddEx(ttl + ex.Message, LogMessageType.Error);
                return DateTime.MinValue;
            }
        }

        /// <summary> 
        /// 获取属性值 
        /// </summary> 
        /// <param name="src"></param> 
        /// <param name="propName"></param> 
        /// <returns></returns> 
        public static object GetPropertyValue(this object src, string propName)
        {
            // GetProperty returns null for an unknown or non-public name, so this throws
            // NullReferenceException instead of returning null. GetPropValue returns null in that
            // case.
            return src.GetType().GetProperty(propName).GetValue(src, null);
        }

        /// <summary> 
        /// 获取属性值 
        /// </summary> 
        /// <param name="typ"></param> 
        /// <param name="propName"></param> 
        /// <returns></returns> 
        public static object GetPropertyValue(this Type typ, string propName)
        {
            // The property is looked up on the type that typ represents, and the Type object
            // itself is passed as the target, which a static getter ignores. An instance property
            // of that type throws TargetException.
            return typ.GetProperty(propName).GetValue(typ, null);
        }

        /// <summary>
        /// 判断当前对象是否包含这个属性
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public static bool HasProperty(this object obj, string propertyName)
        {
            // Only public properties with exactly this name count, and obj must not be null.
            return obj.GetType().GetProperty(propertyName) != null;
        }

        /// <summary>
        /// 获取属性值
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="propName"></param>
        /// <returns></returns>
        public static object GetPropValue(this object obj, string propName)
        {
            // The property is looked up twice, once inside HasProperty and once here. An unknown
            // name gives null, the same result as a property whose value is null.
            if (obj.HasProperty(propName))
            {
                var pi = obj.GetType().GetProperty(propName);
                return pi.GetValue(obj, null);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 给对象的属性赋值
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="propName"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static void SetPropValue(this object obj, string propName, string value)
        {
            // An unknown name is ignored. The string is assigned as is, so a property of another
            // type, or one without a setter, makes SetValue throw ArgumentException.
            if (obj.HasProperty(propName))
            {
                var pi = obj.GetType().GetProperty(propName);
                pi.SetValue(obj, value, null);
            }
        }

        /// <summary>
        /// 从xml文件读取数据到类对象
        /// </summary>
        /// <param name="Objekt"></param>
        /// <param name="Path"></param>
        public static void ReadXML(this object Objekt, string Path)
        {
            string ttl = "ReadXML->";
            try
            {
                // The serializer is built for the runtime type, so a derived instance is read as
                // its own type. The file must already exist because of FileMode.Open; otherwise
                // the exception is logged and Objekt stays unchanged.
                XmlSerializer xmlSerializer = new XmlSerializer(Objekt.GetType());
                using (System.IO.FileStream fileStream = System.IO.File.Open(Path, System.IO.FileMode.Open))
                {
                    // Deserialize builds a separate instance, and its values are then copied
                    // member by member into Objekt, since an extension method cannot replace the
                    // caller's reference. Reference-typed members end up pointing at the objects
                    // created by Deserialize.
                    object loaded = xmlSerializer.Deserialize(fileStream);
                    foreach (PropertyInfo pi in Objekt.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
                    {
                        // Only public properties that can be read and written and take no index
                        // are copied. An indexer would need index arguments for GetValue.
                        if (pi.CanRead && pi.CanWrite && pi.GetIndexParameters().Length == 0)
                            pi.SetValue(Objekt, pi.GetValue(loaded, null), null);
                    }
                    // Public instance fields are copied as well, except readonly ones.
                    foreach (FieldInfo fi in Objekt.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                    {
                        if (!fi.IsInitOnly)
                            fi.SetValue(Objekt, fi.GetValue(loaded));
                    }
                }
            }
            catch (Exception ex)
            {
                FormFunctions.LoggerItemAddEx(ttl + ex.Message, LogMessageType.Error);
            }
        }
        /// <summary>
        /// 将类对象中的数据写入xml文件
        /// </summary>
        /// <param name="Objekt"></param>
        /// <param name="Path"></param>
        public static void WriteXML(this object Objekt, string Path)
        {
            string ttl = "WriteXML->";
            try
            {
                // A null Objekt gets a serializer for object. File.Create makes a new file or
                // empties an existing one before Serialize runs, so a failure during Serialize
                // leaves whatever was written up to that point.
                XmlSerializer xmlSerializer = new XmlSerializer(Objekt == null ? typeof(object) : Objekt.GetType());
                using (System.IO.FileStream fileStream = System.IO.File.Create(Path))
                {
                    xmlSerializer.Serialize(fileStream, Objekt);
                }
            }
            catch (Exception ex)
            {
                FormFunctions.LoggerItemAddEx(ttl + ex.Message, LogMessageType.Error);
            }
        }
    }
}
