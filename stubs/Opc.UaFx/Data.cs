// Stand-in for the OPC UA SDK Opc.UaFx (not served): values, status, data type registry and the
// data type attributes. Registered types keep their node id; system types get fixed ids.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Opc.UaFx
{
    public enum OpcStatusCode : uint { Good = 0, Uncertain = 0x40000000, Bad = 0x80000000 }

    public sealed class OpcStatus
    {
        public OpcStatus(OpcStatusCode code = OpcStatusCode.Good, string description = null) { Code = code; Description = description; }
        public OpcStatusCode Code { get; private set; }
        public string Description { get; private set; }
        public bool IsGood => Code == OpcStatusCode.Good;
        public bool IsBad => Code == OpcStatusCode.Bad;
        public void Update(OpcStatusCode code) => Code = code;
        public override string ToString() => Description ?? Code.ToString();
    }

    public class OpcValue
    {
        public OpcValue(object value, OpcStatus status = null) { Value = value; Status = status ?? new OpcStatus(); }
        public object Value { get; }
        public OpcStatus Status { get; }
        public T As<T>(T defaultValue = default) => Value is T typed ? typed : defaultValue;
    }

    public class OpcVariableValue<T>
    {
        public OpcVariableValue(T value, DateTime? timestamp = null, OpcStatus status = null)
        {
            Value = value;
            Timestamp = timestamp;
            Status = status ?? new OpcStatus();
        }
        public T Value { get; }
        public DateTime? Timestamp { get; }
        public OpcStatus Status { get; }
    }

    /// <summary>A structured value whose type the client could not resolve.</summary>
    public class OpcDataObject
    {
        public OpcDataTypeInfo TypeInfo { get; set; }
        public OpcDataTypeInfo GetTypeInfo() => TypeInfo;
    }

    [Flags]
    public enum OpcAccessLevel : byte { None = 0, CurrentRead = 1, CurrentWrite = 2, CurrentReadOrWrite = 3 }

    public enum OpcDataType
    {
        Null, Boolean, SByte, Byte, Int16, UInt16, Int32, UInt32, Int64, UInt64, Float, Double, String,
        DateTime, Guid, ByteString, Enumeration, Structure
    }

    public sealed class OpcArrayDimensions
    {
        public OpcArrayDimensions(uint[] dimensions) { Dimensions = dimensions ?? new uint[0]; }
        public uint[] Dimensions { get; }
        public int Length => Dimensions.Length == 0 ? 0 : (int)Dimensions[0];
    }

    public sealed class OpcArgument
    {
        public OpcArgument(string name, Type dataType, string description) : this(name, dataType, null, description) { }
        public OpcArgument(string name, Type dataType, object defaultValue, string description)
        {
            Name = name;
            DataType = dataType;
            DefaultValue = defaultValue;
            Description = description;
        }
        public string Name { get; }
        public Type DataType { get; }
        public object DefaultValue { get; }
        public string Description { get; }
    }

    public sealed class OpcEncoding
    {
        private OpcEncoding(OpcNodeId id) { Id = id; }
        public OpcNodeId Id { get; }
        public static OpcEncoding Binary(OpcNodeId id) => new OpcEncoding(id);
    }

    public sealed class OpcEnumMember
    {
        public OpcEnumMember(string name, long value) { Name = name; Value = value; }
        public string Name { get; }
        public long Value { get; }
    }

    public sealed class OpcDataFieldInfo
    {
        internal OpcDataFieldInfo(string name, OpcDataTypeInfo fieldType) { Name = name; FieldType = fieldType; }
        public string Name { get; }
        public OpcDataTypeInfo FieldType { get; }
    }

    public sealed class OpcDataTypeInfo
    {
        internal OpcDataTypeInfo(Type type, OpcNodeId typeId, bool isSystemType)
            : this(type, typeId, isSystemType, type.Name, type.IsEnum, null) { }

        internal OpcDataTypeInfo(Type type, OpcNodeId typeId, bool isSystemType, string name, bool isEnum, OpcEnumMember[] members)
        {
            UnderlyingType = type;
            TypeId = typeId;
            IsSystemType = isSystemType;
            Name = name;
            IsEnum = isEnum;
            EnumMembers = members;
        }

        private readonly OpcEnumMember[] EnumMembers;
        public Type UnderlyingType { get; }
        public OpcNodeId TypeId { get; }
        public OpcName Name { get; }
        public bool IsSystemType { get; }
        public bool IsEnum { get; }

        public OpcEnumMember[] GetEnumMembers() => EnumMembers ?? (IsEnum && UnderlyingType != null
            ? Enum.GetValues(UnderlyingType).Cast<object>().Select(v => new OpcEnumMember(Enum.GetName(UnderlyingType, v), Convert.ToInt64(v))).ToArray()
            : new OpcEnumMember[0]);

        public OpcDataFieldInfo[] GetFields() => OpcData.GetMembers(UnderlyingType)
            .Select(m => new OpcDataFieldInfo(m.Name, OpcData.GetTypeInfoOrDefault(MemberType(m)))).ToArray();

        internal static Type MemberType(MemberInfo member) => member is PropertyInfo p ? p.PropertyType : ((FieldInfo)member).FieldType;
    }

    public static class OpcData
    {
        private static readonly ConcurrentDictionary<Type, OpcDataTypeInfo> Registered = new ConcurrentDictionary<Type, OpcDataTypeInfo>();

        private static readonly Dictionary<Type, uint> SystemTypeIds = new Dictionary<Type, uint>
        {
            { typeof(bool), 1 }, { typeof(sbyte), 2 }, { typeof(byte), 3 }, { typeof(short), 4 }, { typeof(ushort), 5 },
            { typeof(int), 6 }, { typeof(uint), 7 }, { typeof(long), 8 }, { typeof(ulong), 9 }, { typeof(float), 10 },
            { typeof(double), 11 }, { typeof(string), 12 }, { typeof(DateTime), 13 }, { typeof(Guid), 14 },
            { typeof(byte[]), 15 }, { typeof(decimal), 50 }, { typeof(object), 24 }
        };

        public static void RegisterType(Type type, OpcNodeId typeId, OpcEncoding encoding)
            => Registered[type] = new OpcDataTypeInfo(type, typeId, false);

        /// <summary>Null for a type that is neither a system type nor registered.</summary>
        public static OpcDataTypeInfo GetTypeInfo(Type type)
        {
            if (type == null) return null;
            if (Registered.TryGetValue(type, out var info)) return info;
            if (SystemTypeIds.TryGetValue(type, out var id)) return new OpcDataTypeInfo(type, new OpcNodeId(id, 0), true);
            if (type.Namespace != null && type.Namespace.StartsWith("System", StringComparison.Ordinal))
                return new OpcDataTypeInfo(type, new OpcNodeId(type.FullName, 0), true);
            return null;
        }

        internal static OpcDataTypeInfo GetTypeInfoOrDefault(Type type)
            => GetTypeInfo(type) ?? new OpcDataTypeInfo(type, new OpcNodeId(type.FullName, 2), false);

        public static Type GetType(OpcNodeId typeId)
        {
            if (typeId == null) return null;
            var registered = Registered.Values.FirstOrDefault(x => x.TypeId == typeId);
            if (registered != null) return registered.UnderlyingType;
            var system = SystemTypeIds.FirstOrDefault(x => typeId.NamespaceIndex == 0 && x.Value.ToString() == typeId.ValueAsString);
            if (system.Key != null) return system.Key;
            return Type.GetType(typeId.ValueAsString) ?? AppDomain.CurrentDomain.GetAssemblies()
                .Select(a => a.GetType(typeId.ValueAsString)).FirstOrDefault(t => t != null);
        }

        /// <summary>
        /// The members of a structured type: with [OpcDataTypeMembers] only those marked
        /// [OpcDataTypeMember], otherwise every public property not marked ignored.
        /// </summary>
        internal static IEnumerable<MemberInfo> GetMembers(Type type)
        {
            var onlyMarked = type.GetCustomAttribute<OpcDataTypeMembersAttribute>() != null;
            var properties = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.GetIndexParameters().Length == 0 && p.GetCustomAttribute<OpcDataTypeIgnoreMemberAttribute>() == null)
                .Where(p => !onlyMarked || p.GetCustomAttribute<OpcDataTypeMemberAttribute>() != null);
            var fields = type.GetFields(BindingFlags.Public | BindingFlags.Instance)
                .Where(f => f.GetCustomAttribute<OpcDataTypeMemberAttribute>() != null);
            return properties.Cast<MemberInfo>().Concat(fields);
        }
    }

    public static class OpcDataTypes
    {
        public static OpcArrayDimensions GetArrayDimensions(object value)
            => value is ICollection collection && !(value is string) ? new OpcArrayDimensions(new[] { (uint)collection.Count }) : null;

        public static OpcArrayDimensions GetArrayDimensions(int length) => new OpcArrayDimensions(new[] { (uint)length });

        public static OpcDataType GetDataType(OpcNodeId typeId)
        {
            var type = OpcData.GetType(typeId);
            if (type == null) return OpcDataType.Null;
            if (type.IsEnum) return OpcDataType.Enumeration;
            if (type == typeof(float)) return OpcDataType.Float;
            if (type == typeof(byte[])) return OpcDataType.ByteString;
            return Enum.TryParse(type.Name, out OpcDataType dataType) ? dataType : OpcDataType.Structure;
        }
    }

    [Flags]
    public enum OpcMemberOrigins { None = 0, Fields = 1, Properties = 2, Public = 4, Explicit = 8 }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public sealed class OpcDataTypeMembersAttribute : Attribute
    {
        public OpcDataTypeMembersAttribute(OpcMemberOrigins origins) { Origins = origins; }
        public OpcMemberOrigins Origins { get; }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class OpcDataTypeMemberAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class OpcDataTypeIgnoreMemberAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class OpcDataTypeMemberLengthAttribute : Attribute
    {
        public OpcDataTypeMemberLengthAttribute(string lengthMemberName) { LengthMemberName = lengthMemberName; }
        public string LengthMemberName { get; }
    }

    /// <summary>The SDK's licence key holder; this stand-in checks nothing.</summary>
    public static class Licenser
    {
        public static string LicenseKey { get; set; }
    }
}
