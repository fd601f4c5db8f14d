// Stand-in for the OPC UA SDK Opc.UaFx (not served): the server's node tree. Nodes created with a
// parent join it at once; reads, writes and calls run on the nodes themselves.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Linq;
using Opc.UaFx.Server;

namespace Opc.UaFx
{
    public class OpcContext
    {
        public OpcContext(OpcNodeManager manager) { Manager = manager; }
        public OpcNodeManager Manager { get; }
    }

    public class OpcReadVariableValueContext : OpcContext
    {
        public OpcReadVariableValueContext(OpcContext context, OpcVariableNode node) : base(context?.Manager) { Node = node; }
        public OpcVariableNode Node { get; }
    }

    public class OpcWriteVariableValueContext : OpcContext
    {
        public OpcWriteVariableValueContext(OpcContext context, OpcVariableNode node) : base(context?.Manager) { Node = node; }
        public OpcVariableNode Node { get; }
    }

    public class OpcMethodContext : OpcContext
    {
        public OpcMethodContext(OpcContext context, OpcMethodNode node) : base(context?.Manager) { Node = node; }
        public OpcMethodNode Node { get; }
    }

    public interface IOpcNodeInfo
    {
        OpcNodeId Id { get; }
        OpcName Name { get; }
        IEnumerable<IOpcNodeInfo> Children();
    }

    public interface IOpcNode
    {
        OpcNodeId Id { get; }
        OpcName Name { get; set; }
        IOpcNode Parent { get; }
        OpcNamespace Namespace { get; }
        IEnumerable<IOpcNode> Children(OpcContext context);
        void AddNotifier(OpcContext context, IOpcNode notifier);
        void ApplyChanges(OpcContext context);
    }

    public abstract class OpcNode : IOpcNode, IOpcNodeInfo
    {
        private readonly List<IOpcNode> ChildNodes = new List<IOpcNode>();
        private OpcNodeId FixedId;

        protected OpcNode(IOpcNode parent, OpcName name)
        {
            Name = name;
            Parent = parent;
            (parent as OpcNode)?.AddChild(this);
        }

        public OpcName Name { get; set; }
        public IOpcNode Parent { get; internal set; }
        public OpcNamespace Namespace => Name?.Namespace ?? Parent?.Namespace;
        public virtual OpcNodeId TypeDefinitionId { get; set; } = OpcObjectTypes.BaseObjectType;

        public OpcNodeId Id
        {
            get
            {
                if (FixedId != null) return FixedId;
                if (Parent == null) return new OpcNodeId(Name?.Value, Namespace?.Index ?? 2);
                return new OpcNodeId(Parent.Id.ValueAsString + "/" + Name?.Value, Parent.Id.NamespaceIndex);
            }
            protected set => FixedId = value;
        }

        public IEnumerable<IOpcNode> Children(OpcContext context)
        {
            lock (ChildNodes) return ChildNodes.ToList();
        }

        IEnumerable<IOpcNodeInfo> IOpcNodeInfo.Children() => Children(null).OfType<IOpcNodeInfo>();

        public void AddNotifier(OpcContext context, IOpcNode notifier)
        {
            if (notifier is OpcNode node && node.Parent == null) node.Parent = this;
            AddChild(notifier);
        }

        /// <summary>Values are read live from the nodes, so there is nothing to publish.</summary>
        public void ApplyChanges(OpcContext context) { }

        internal void AddChild(IOpcNode child)
        {
            lock (ChildNodes) if (!ChildNodes.Contains(child)) ChildNodes.Add(child);
        }

        internal void RemoveChild(IOpcNode child)
        {
            lock (ChildNodes) ChildNodes.Remove(child);
        }

        internal IEnumerable<OpcNode> Descendants()
        {
            foreach (var child in Children(null).OfType<OpcNode>())
            {
                yield return child;
                foreach (var grandChild in child.Descendants()) yield return grandChild;
            }
        }
    }

    public class OpcFolderNode : OpcNode
    {
        public OpcFolderNode(OpcName name) : this(null, name) { }
        public OpcFolderNode(IOpcNode parent, OpcName name) : base(parent, name) { TypeDefinitionId = OpcObjectTypes.FolderType; }
    }

    public class OpcVariableNode : OpcNode
    {
        public OpcVariableNode(IOpcNode parent, OpcName name) : base(parent, name) { TypeDefinitionId = new OpcNodeId(63, 0); }
        public OpcVariableNode(IOpcNode parent, OpcName name, object value) : this(parent, name) { Value = value; }

        public object Value { get; set; }
        public OpcStatus Status { get; } = new OpcStatus();
        public DateTime? Timestamp { get; set; }
        public OpcAccessLevel AccessLevel { get; set; } = OpcAccessLevel.CurrentReadOrWrite;
        public OpcAccessLevel UserAccessLevel { get; set; } = OpcAccessLevel.CurrentReadOrWrite;
        public OpcArrayDimensions ArrayDimensions { get; set; }
        public OpcNodeId DataTypeId { get; set; }
        public OpcDataType DataType { get; set; }

        public OpcVariableValue<object> ReadVariableValue(OpcReadVariableValueContext context)
            => ReadVariableValueCore(context, new OpcVariableValue<object>(Value, Timestamp, Status));

        public OpcVariableValue<object> WriteVariableValue(OpcWriteVariableValueContext context, object value)
            => WriteVariableValueCore(context, new OpcVariableValue<object>(value, DateTime.Now));

        protected virtual OpcVariableValue<object> ReadVariableValueCore(OpcReadVariableValueContext context, OpcVariableValue<object> value) => value;

        protected virtual OpcVariableValue<object> WriteVariableValueCore(OpcWriteVariableValueContext context, OpcVariableValue<object> value)
        {
            Value = value.Value;
            Timestamp = value.Timestamp;
            Status.Update(OpcStatusCode.Good);
            return value;
        }
    }

    public class OpcDataVariableNode<T> : OpcVariableNode
    {
        public OpcDataVariableNode(IOpcNode parent, OpcName name) : base(parent, name, default(T)) { }

        public new T Value
        {
            get => base.Value is T value ? value : default;
            set => base.Value = value;
        }
    }

    public interface IOpcMethodCommand
    {
        bool CanExecute(OpcContext context);
        bool CanUserExecute(OpcContext context);
        void Execute(OpcMethodContext context, IList<object> inputArguments, IList<object> outputArguments);
    }

    public class OpcMethodNode : OpcNode
    {
        private readonly Delegate Callback;
        private readonly IOpcMethodCommand Command;

        public OpcMethodNode(IOpcNode parent, OpcName name, Delegate callback) : base(parent, name)
        {
            Callback = callback;
            var method = callback.Method;
            InputArguments = method.GetParameters().Select(p => new OpcArgument(p.Name, p.ParameterType, string.Empty)).ToArray();
            OutputArguments = method.ReturnType == typeof(void)
                ? new OpcArgument[0]
                : new[] { new OpcArgument("Result", method.ReturnType, string.Empty) };
        }

        public OpcMethodNode(IOpcNode parent, OpcName name, IOpcMethodCommand command, OpcArgument[] inputArguments, OpcArgument[] outputArguments) : base(parent, name)
        {
            Command = command;
            InputArguments = inputArguments ?? new OpcArgument[0];
            OutputArguments = outputArguments ?? new OpcArgument[0];
        }

        public OpcArgument[] InputArguments { get; }
        public OpcArgument[] OutputArguments { get; }

        /// <summary>Runs the method with arguments already converted to the input argument types.</summary>
        public object[] Call(OpcContext context, object[] inputArguments)
        {
            var inputs = InputArguments.Select((a, i) => i < inputArguments.Length ? inputArguments[i] : DefaultOf(a.DataType)).ToArray();
            if (Callback != null)
            {
                try
                {
                    var result = Callback.DynamicInvoke(inputs);
                    return OutputArguments.Length == 0 ? new object[0] : new[] { result };
                }
                catch (TargetInvocationException e) when (e.InnerException != null)
                {
                    throw e.InnerException;
                }
            }

            if (!Command.CanExecute(context) || !Command.CanUserExecute(context))
                throw new UnauthorizedAccessException("The method cannot be executed.");
            var outputs = new object[OutputArguments.Length];
            Command.Execute(new OpcMethodContext(context, this), inputs.ToList(), outputs);
            return outputs;
        }

        private static object DefaultOf(Type type) => type != null && type.IsValueType ? Activator.CreateInstance(type) : null;
    }

    public enum OpcFileMode { Read = 1, Write = 2, EraseExisting = 4, Append = 8 }

    public interface IOpcFileInfo
    {
        bool Exists { get; }
        bool IsReadOnly { get; }
        long Length { get; }
        Stream Open(OpcFileMode mode);
        void Refresh();
    }

    public class OpcFileNode : OpcNode
    {
        public OpcFileNode(IOpcNode parent, OpcName name, IOpcFileInfo file) : base(parent, name)
        {
            File = file;
            TypeDefinitionId = OpcObjectTypes.FileType;
        }

        public IOpcFileInfo File { get; }
        public bool CanWrite { get; set; } = true;
        public bool CanUserWrite { get; set; } = true;
    }

    public class OpcDataTypeNode : OpcNode
    {
        private OpcDataTypeNode(Type type, OpcNodeId id, string name) : base(null, name)
        {
            Id = id;
            DataType = type;
        }

        public Type DataType { get; }

        public static OpcDataTypeNode Create(Type type, OpcNodeId id, string name) => new OpcDataTypeNode(type, id, name);
    }

    public class OpcEventNode : OpcNode
    {
        public OpcEventNode(IOpcNode parent, OpcName name) : base(parent, name)
        {
            EventTypeId = OpcObjectTypes.BaseEventType;
            TypeDefinitionId = OpcObjectTypes.BaseEventType;
        }

        public OpcNodeId EventTypeId { get; set; }
        public DateTime Time { get; set; }
        public DateTime ReceiveTime { get; set; }
        public string Message { get; set; }
        public int Severity { get; set; }
        public OpcNodeId SourceNodeId { get; set; }
        public string SourceName { get; set; }

        /// <summary>Filled on the client with the fields the server sent.</summary>
        internal Client.OpcEventNodeView DataStore { get; set; }

        public void ReportEventFrom(OpcContext context, IOpcNode source)
        {
            SourceNodeId = source?.Id;
            SourceName = source?.Name?.Value;
            context?.Manager?.Server?.ReportEvent(this, source);
        }
    }

    /// <summary>A loaded node set; this stand-in keeps the document and builds no nodes from it.</summary>
    public sealed class OpcNodeSet
    {
        private OpcNodeSet(XDocument document) { Document = document; }
        public XDocument Document { get; }
        public static OpcNodeSet Load(Stream stream) => new OpcNodeSet(XDocument.Load(stream));
    }

    public enum OpcSecurityMode { Invalid = 0, None = 1, Sign = 2, SignAndEncrypt = 3 }

    public enum OpcSecurityAlgorithm { Auto = 0, None = 2, Basic128Rsa15 = 3, Basic256 = 4, Basic256Sha256 = 5, Https = 6, Aes128Sha256RsaOaep = 7, Aes256Sha256RsaPss = 8 }

    public sealed class OpcSecurityPolicy
    {
        public OpcSecurityPolicy(OpcSecurityMode mode, OpcSecurityAlgorithm algorithm = OpcSecurityAlgorithm.None) { Mode = mode; Algorithm = algorithm; }
        public OpcSecurityMode Mode { get; }
        public OpcSecurityAlgorithm Algorithm { get; }
    }

    public class OpcCertificateValidationFailedEventArgs : EventArgs
    {
        public OpcCertificateValidationFailedEventArgs(X509Certificate2 certificate) { Certificate = certificate; }
        public X509Certificate2 Certificate { get; }
        public bool Accept { get; set; }
    }

    public sealed class OpcCertificateStore
    {
        private readonly List<X509Certificate2> Certificates = new List<X509Certificate2>();
        public bool Contains(X509Certificate2 certificate) => certificate != null && Certificates.Any(c => c.Thumbprint == certificate.Thumbprint);
        public void Add(X509Certificate2 certificate) => Certificates.Add(certificate);
        public void Clear() => Certificates.Clear();
    }

    public sealed class OpcCertificateStores
    {
        public OpcCertificateStore ApplicationStore { get; } = new OpcCertificateStore();
        public OpcCertificateStore TrustedPeerStore { get; } = new OpcCertificateStore();
        public bool AutoCreateCertificate { get; set; } = true;
    }
}
