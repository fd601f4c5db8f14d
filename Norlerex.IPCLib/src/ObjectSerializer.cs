/*
 * Turns objects into byte messages and back, and IPCQueue uses it on both ends. ToByteArray
 * serializes an object to namespace-free XML, then writes its type's full name and the XML text as
 * two length-prefixed UTF-8 strings. ToObject reads the two strings in the same order and resolves
 * the type by name. It deserializes only types that pass IsTransportType. IPCQueue's receive loop
 * finds message boundaries by reading exactly these two strings, so the layout must stay the same.
 * Any failure in either direction yields null.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml.Serialization;

namespace Norlerex.IPCLib
{
    public static class ObjectSerializer
    {
        private static readonly XmlSerializerNamespaces XmlNamespaces;

        static ObjectSerializer()
        {
            XmlNamespaces = new XmlSerializerNamespaces();
            // An empty prefix and namespace stop the serializer from adding xmlns:xsi and
            // xmlns:xsd declarations to the root element.
            XmlNamespaces.Add(string.Empty, string.Empty);
        }

        /// <summary>
        ///     Serializes an object into a byte array using XML serialization
        /// </summary>
        /// <param name="obj">the object to be serialized</param>
        /// <returns>the specified object serialized to an array of bytes</returns>
        public static byte[] ToByteArray(object obj)
        {
            try
            {
                // FullName is namespace-qualified but not assembly-qualified, which limits where
                // ToObject can find the type.
                var pro = new IpcTransportProtocol
                {
                    FullName = obj.GetType().FullName
                };

                using (var stm = new MemoryStream())
                {
                    var serializer = new XmlSerializer(obj.GetType());
                    serializer.Serialize(stm, obj, XmlNamespaces);

                    var data = stm.ToArray();
                    // The XML bytes are turned back into a string because BinaryWriter writes
                    // strings with a length prefix.
                    pro.Data = Encoding.UTF8.GetString(data, 0, data.Length);
                }

                using (var ms = new MemoryStream())
                {
                    using (var bw = new BinaryWriter(ms, Encoding.UTF8))
                    {
                        // Each Write puts down a 7-bit encoded byte length and then the UTF-8
                        // bytes. For example, a 5-character ASCII name becomes one prefix byte of
                        // 5 followed by 5 bytes.
                        bw.Write(pro.FullName);
                        bw.Write(pro.Data);
                        bw.Flush();

                        return ms.ToArray();
                    }
                }
            }
            catch
            {
            }

            // Reached on any exception, including a null obj, where GetType throws.
            return null;
        }

        /// <summary>
        ///     Deserialize the specified byte array to an object using XMl deserialization
        /// </summary>
        /// <param name="data">the data to be deserialized</param>
        /// <returns></returns>
        public static object ToObject(byte[] data)
        {
            try
            {
                var pro = new IpcTransportProtocol();

                using (var ms = new MemoryStream(data))
                {
                    using (var reader = new BinaryReader(ms, Encoding.UTF8))
                    {
                        // A truncated array makes ReadString throw, and the catch below turns that
                        // into null.
                        pro.FullName = reader.ReadString();
                        pro.Data = reader.ReadString();
                    }
                }

                using (var stm = new MemoryStream(Encoding.UTF8.GetBytes(pro.Data)))
                {
                    // Without an assembly name, this searches only ObjectSerializer's own assembly
                    // and the core library.
                    var objType = Type.GetType(pro.FullName);
                    if (objType == null)
                    {
                        // Falls back to the assembly of the method that called ToObject.
                        var asm = Assembly.GetCallingAssembly();
                        objType = asm.GetType(pro.FullName, false);
                    }

                    // An unknown or disallowed type name returns null before any serializer is
                    // built for it.
                    if (objType == null || !IsTransportType(objType))
                    {
                        return null;
                    }

                    var serializer = new XmlSerializer(objType);

                    return serializer.Deserialize(stm);
                }
            }
            catch (Exception)
            {
            }

            return null;
        }

        private static bool IsTransportType(Type type)
        {
            // Unwraps nested arrays, so int[][] is checked as int.
            while (type.IsArray)
            {
                type = type.GetElementType();
            }

            // byte[] passes because byte is primitive. List<int> fails: it is not an array, not
            // primitive, and it comes from the core library.
            return type.Assembly == typeof(ObjectSerializer).Assembly
                   || type.IsPrimitive
                   || type == typeof(string)
                   || type == typeof(decimal)
                   || type == typeof(DateTime);
        }


        /// <summary>
        ///     A structure that facilitates transmitting information about the serialized object itself
        /// </summary>
        internal class IpcTransportProtocol
        {
            public string FullName;
            public string Data;
        }
    }
}
