// Stand-in for the OPC UA SDK Opc.UaFx.Server (not served): node managers holding the node tree and
// a server that serves it to OpcClient over the loopback transport (Transport.cs).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Security.Cryptography.X509Certificates;

namespace Opc.UaFx.Server
{
    public enum OpcServerState { Stopped, Starting, Started, Stopping }

    public class OpcServerStateChangedEventArgs : EventArgs
    {
        public OpcServerStateChangedEventArgs(OpcServerState oldState, OpcServerState newState) { OldState = oldState; NewState = newState; }
        public OpcServerState OldState { get; }
        public OpcServerState NewState { get; }
    }

    public sealed class OpcNodeReferenceCollection
    {
        private readonly List<KeyValuePair<IOpcNode, OpcNodeId>> References = new List<KeyValuePair<IOpcNode, OpcNodeId>>();
        public void Add(IOpcNode node, OpcNodeId targetId) => References.Add(new KeyValuePair<IOpcNode, OpcNodeId>(node, targetId));
        public IEnumerable<IOpcNode> NodesOf(OpcNodeId targetId) => References.Where(x => x.Value == targetId).Select(x => x.Key);
    }

    public abstract class OpcNodeManager
    {
        private readonly List<IOpcNode> RootNodes = new List<IOpcNode>();
        private bool Initialized;

        protected OpcNodeManager(string defaultNamespaceUri)
        {
            DefaultNamespace = new OpcNamespace(defaultNamespaceUri);
            SystemContext = new OpcContext(this);
        }

        public OpcNamespace DefaultNamespace { get; }
        public OpcContext SystemContext { get; }
        public OpcServer Server { get; internal set; }
        public IReadOnlyList<OpcNodeSet> ImportedNodeSets { get; private set; } = new OpcNodeSet[0];

        /// <summary>Every node of this manager, the root nodes and all nodes below them.</summary>
        public IEnumerable<IOpcNode> Nodes
        {
            get
            {
                List<IOpcNode> roots;
                lock (RootNodes) roots = RootNodes.ToList();
                return roots.Concat(roots.OfType<OpcNode>().SelectMany(r => r.Descendants())).ToList();
            }
        }

        internal IEnumerable<IOpcNode> ObjectNodes
        {
            get { lock (RootNodes) return RootNodes.Where(x => x.Parent == null && !(x is OpcDataTypeNode)).ToList(); }
        }

        protected virtual IEnumerable<IOpcNode> CreateNodes(OpcNodeReferenceCollection references) => Enumerable.Empty<IOpcNode>();

        protected virtual IEnumerable<OpcNodeSet> ImportNodes() => Enumerable.Empty<OpcNodeSet>();

        public void AddNode(OpcContext context, IOpcNode node)
        {
            if (node.Parent is OpcNode parent)
            {
                parent.AddChild(node);
                return;
            }
            lock (RootNodes) if (!RootNodes.Contains(node)) RootNodes.Add(node);
        }

        public void RemoveNode(OpcContext context, IOpcNode node)
        {
            lock (RootNodes) RootNodes.Remove(node);
            (node.Parent as OpcNode)?.RemoveChild(node);
        }

        internal void Initialize()
        {
            if (Initialized) return;
            Initialized = true;
            ImportedNodeSets = ImportNodes().ToList();
            foreach (var node in CreateNodes(new OpcNodeReferenceCollection()).ToList())
                AddNode(SystemContext, node);
        }

        /// <summary>
        /// A node's id is its path of names from its root (Nodes.cs); the same path without the root's
        /// name names it too, e.g. "Devices" the folder "NORLEREX Smart/Devices".
        /// </summary>
        internal IOpcNode Find(OpcNodeId id)
        {
            var nodes = Nodes;
            return nodes.FirstOrDefault(x => x.Id == id) ?? nodes.FirstOrDefault(x => x.Parent != null && id != null &&
                x.Id == new OpcNodeId(RootOf(x).Id.ValueAsString + "/" + id.ValueAsString, id.NamespaceIndex));
        }

        private static IOpcNode RootOf(IOpcNode node) => node.Parent == null ? node : RootOf(node.Parent);
    }

    public sealed class OpcNodeManagerCollection : Collection<OpcNodeManager>
    {
        private readonly OpcServer Owner;
        internal OpcNodeManagerCollection(OpcServer owner) { Owner = owner; }

        protected override void InsertItem(int index, OpcNodeManager item)
        {
            base.InsertItem(index, item);
            item.Server = Owner;
            item.DefaultNamespace.Index = 2 + IndexOf(item);
            if (Owner.State == OpcServerState.Started) item.Initialize();
        }
    }

    public sealed class OpcAnonymousAcl
    {
        public bool IsEnabled { get; set; } = true;
    }

    public sealed class OpcUserNameAclEntry
    {
        internal OpcUserNameAclEntry(string userName, string password) { UserName = userName; Password = password; }
        public string UserName { get; }
        internal string Password { get; }
    }

    public sealed class OpcUserNameAcl
    {
        private readonly List<OpcUserNameAclEntry> EntryList = new List<OpcUserNameAclEntry>();
        public bool IsEnabled { get; set; }
        public IEnumerable<OpcUserNameAclEntry> Entries => EntryList.ToList();

        public OpcUserNameAclEntry AddEntry(string userName, string password)
        {
            var entry = new OpcUserNameAclEntry(userName, password);
            EntryList.Add(entry);
            return entry;
        }

        public void RemoveEntry(OpcUserNameAclEntry entry) => EntryList.Remove(entry);
        internal bool Allows(string userName, string password) => IsEnabled && EntryList.Any(e => e.UserName == userName && e.Password == password);
    }

    public sealed class OpcCertificateAclEntry
    {
        internal OpcCertificateAclEntry(X509Certificate2 certificate) { Certificate = certificate; }
        public X509Certificate2 Certificate { get; }
    }

    public sealed class OpcCertificateAcl
    {
        private readonly List<OpcCertificateAclEntry> EntryList = new List<OpcCertificateAclEntry>();
        public bool IsEnabled { get; set; }
        public IEnumerable<OpcCertificateAclEntry> Entries => EntryList.ToList();

        public OpcCertificateAclEntry AddEntry(X509Certificate2 certificate)
        {
            var entry = new OpcCertificateAclEntry(certificate);
            EntryList.Add(entry);
            return entry;
        }

        public void RemoveEntry(OpcCertificateAclEntry entry) => EntryList.Remove(entry);
        internal bool Allows(string thumbprint) => IsEnabled && EntryList.Any(e => e.Certificate.Thumbprint == thumbprint);
    }

    public sealed class OpcServerSecurity
    {
        public List<OpcSecurityPolicy> EndpointPolicies { get; } = new List<OpcSecurityPolicy>();
        public OpcAnonymousAcl AnonymousAcl { get; } = new OpcAnonymousAcl();
        public OpcUserNameAcl UserNameAcl { get; } = new OpcUserNameAcl();
        public OpcCertificateAcl CertificateAcl { get; } = new OpcCertificateAcl();
        public bool AutoAcceptUntrustedCertificates { get; set; }

        /// <summary>A user name session needs a matching entry, a certificate session a listed certificate.</summary>
        internal bool Authenticate(string userName, string password, string certificateThumbprint)
        {
            if (userName != null) return UserNameAcl.Allows(userName, password);
            if (certificateThumbprint != null) return CertificateAcl.Allows(certificateThumbprint);
            return AnonymousAcl.IsEnabled;
        }
    }

    public class OpcServer : IDisposable
    {
        private readonly List<Uri> AddressList = new List<Uri>();
        private readonly List<OpcLoopbackListener> Listeners = new List<OpcLoopbackListener>();

        public OpcServer() : this((string)null) { }

        public OpcServer(string address, params OpcNodeManager[] nodeManagers) : this(nodeManagers)
        {
            if (address != null) Address = new Uri(address);
        }

        public OpcServer(IEnumerable<OpcNodeManager> nodeManagers)
        {
            NodeManagers = new OpcNodeManagerCollection(this);
            foreach (var manager in nodeManagers ?? Enumerable.Empty<OpcNodeManager>()) NodeManagers.Add(manager);
        }

        public event EventHandler<OpcServerStateChangedEventArgs> StateChanged;
        public event EventHandler<OpcCertificateValidationFailedEventArgs> CertificateValidationFailed;

        public OpcNodeManagerCollection NodeManagers { get; }
        public OpcServerState State { get; private set; } = OpcServerState.Stopped;
        public OpcServerSecurity Security { get; } = new OpcServerSecurity();
        public OpcCertificateStores CertificateStores { get; } = new OpcCertificateStores();
        public X509Certificate2 Certificate { get; set; }
        public ReadOnlyCollection<Uri> Addresses => AddressList.ToList().AsReadOnly();

        public Uri Address
        {
            get => AddressList.FirstOrDefault();
            set
            {
                AddressList.Remove(value);
                if (value != null) AddressList.Insert(0, value);
            }
        }

        public void RegisterAddress(Uri address)
        {
            if (!AddressList.Contains(address)) AddressList.Add(address);
        }

        public void UnregisterAddress(Uri address) => AddressList.Remove(address);

        /// <summary>Listens on 127.0.0.1 at the port of every registered address (4840 when none is).</summary>
        public void Start()
        {
            if (State == OpcServerState.Started) return;
            ChangeState(OpcServerState.Starting);
            try
            {
                foreach (var manager in NodeManagers) manager.Initialize();
                var ports = AddressList.Select(a => a.Port > 0 ? a.Port : 4840).DefaultIfEmpty(4840).Distinct();
                foreach (var port in ports) Listeners.Add(new OpcLoopbackListener(this, port));
            }
            catch
            {
                StopListeners();
                ChangeState(OpcServerState.Stopped);
                throw;
            }
            ChangeState(OpcServerState.Started);
        }

        public void Stop()
        {
            if (State == OpcServerState.Stopped) return;
            ChangeState(OpcServerState.Stopping);
            StopListeners();
            ChangeState(OpcServerState.Stopped);
        }

        public void Dispose() => Stop();

        internal IOpcNode FindNode(OpcNodeId id) => NodeManagers.Select(m => m.Find(id)).FirstOrDefault(n => n != null);

        internal IEnumerable<IOpcNode> ObjectNodes => NodeManagers.SelectMany(m => m.ObjectNodes);

        internal void ReportEvent(OpcEventNode eventNode, IOpcNode source)
        {
            foreach (var listener in Listeners.ToList()) listener.Publish(eventNode, source);
        }

        private void StopListeners()
        {
            foreach (var listener in Listeners) listener.Dispose();
            Listeners.Clear();
        }

        private void ChangeState(OpcServerState newState)
        {
            var old = State;
            State = newState;
            StateChanged?.Invoke(this, new OpcServerStateChangedEventArgs(old, newState));
        }
    }
}
