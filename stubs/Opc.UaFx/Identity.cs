// Stand-in for the OPC UA SDK Opc.UaFx (not served): node ids, names and namespaces as the
// callers use them. Ids of nodes below a parent are the parent's id and the name joined by '/';
// the server also finds a node by that path without its root's name.
using System;
using System.Globalization;

namespace Opc.UaFx
{
    public sealed class OpcNodeId : IEquatable<OpcNodeId>
    {
        public static readonly OpcNodeId Null = new OpcNodeId(0, 0);

        public OpcNodeId(string value, int namespaceIndex) { Value = value; NamespaceIndex = namespaceIndex; }
        public OpcNodeId(uint value, int namespaceIndex) { Value = value; NamespaceIndex = namespaceIndex; }
        public OpcNodeId(string text) : this(Parse(text)) { }
        private OpcNodeId(OpcNodeId other) { Value = other.Value; NamespaceIndex = other.NamespaceIndex; }

        public object Value { get; }
        public int NamespaceIndex { get; }
        public string ValueAsString => Convert.ToString(Value, CultureInfo.InvariantCulture);
        public bool IsNull => Equals(Null);

        public static OpcNodeId Parse(string text)
        {
            int ns = 0;
            var rest = text ?? string.Empty;
            if (rest.StartsWith("ns=", StringComparison.Ordinal) && rest.IndexOf(';') > 3)
            {
                ns = int.Parse(rest.Substring(3, rest.IndexOf(';') - 3), CultureInfo.InvariantCulture);
                rest = rest.Substring(rest.IndexOf(';') + 1);
            }
            if (rest.StartsWith("i=", StringComparison.Ordinal) && uint.TryParse(rest.Substring(2), NumberStyles.None, CultureInfo.InvariantCulture, out var number))
                return new OpcNodeId(number, ns);
            if (rest.StartsWith("s=", StringComparison.Ordinal))
                rest = rest.Substring(2);
            return new OpcNodeId(rest, ns);
        }

        public static implicit operator OpcNodeId(string text) => text == null ? null : Parse(text);
        public static implicit operator OpcNodeId(int value) => new OpcNodeId((uint)value, 0);

        public bool Equals(OpcNodeId other) => other is not null && NamespaceIndex == other.NamespaceIndex && ValueAsString == other.ValueAsString;
        public override bool Equals(object obj) => Equals(obj as OpcNodeId);
        public override int GetHashCode() => NamespaceIndex ^ (ValueAsString ?? string.Empty).GetHashCode();
        public static bool operator ==(OpcNodeId a, OpcNodeId b) => a is null ? b is null : a.Equals(b);
        public static bool operator !=(OpcNodeId a, OpcNodeId b) => !(a == b);

        public override string ToString()
        {
            var identifier = Value is uint ? "i=" + ValueAsString : "s=" + ValueAsString;
            return NamespaceIndex == 0 ? identifier : "ns=" + NamespaceIndex.ToString(CultureInfo.InvariantCulture) + ";" + identifier;
        }
    }

    public sealed class OpcName : IEquatable<OpcName>
    {
        public OpcName(string value, OpcNamespace ns = null) { Value = value; Namespace = ns; }

        public string Value { get; }
        public OpcNamespace Namespace { get; }

        public static implicit operator OpcName(string value) => value == null ? null : new OpcName(value);
        public bool Equals(OpcName other) => other is not null && Value == other.Value;
        public override bool Equals(object obj) => Equals(obj as OpcName);
        public override int GetHashCode() => (Value ?? string.Empty).GetHashCode();
        public static bool operator ==(OpcName a, OpcName b) => a is null ? b is null : a.Equals(b);
        public static bool operator !=(OpcName a, OpcName b) => !(a == b);
        public override string ToString() => Value;
    }

    public sealed class OpcNamespace
    {
        public OpcNamespace(string uri, int index = 2) { Uri = uri; Index = index; }

        public string Uri { get; }
        public int Index { get; internal set; }

        public OpcName GetName(string name) => new OpcName(name, this);
        public OpcNodeId GetId(string value) => new OpcNodeId(value, Index);
    }

    public static class OpcObjectTypes
    {
        public static readonly OpcNodeId ObjectsFolder = new OpcNodeId(85, 0);
        public static readonly OpcNodeId FolderType = new OpcNodeId(61, 0);
        public static readonly OpcNodeId FileType = new OpcNodeId(11575, 0);
        public static readonly OpcNodeId BaseEventType = new OpcNodeId(2041, 0);
        public static readonly OpcNodeId BaseObjectType = new OpcNodeId(58, 0);
    }
}

namespace Opc.Ua
{
    public static class ObjectTypeIds
    {
        public static readonly Opc.UaFx.OpcNodeId FolderType = Opc.UaFx.OpcObjectTypes.FolderType;
    }
}
